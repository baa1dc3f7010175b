/*
 * Keeps a chat input field in step with the message draft stored on the chat data. On enable it
 * waits until a model exists, then copies the saved draft into the field and moves the caret to
 * its end. Edits are saved back unless the field's edit was canceled. When the last active chat
 * friend changes, the draft is cleared and the empty text is loaded into the field.
 */
using System.Collections;
using phoenix.chat.data;
using phoenix.data.social;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.social.ui
{
    [RequireComponent(typeof(InputField))]
    public class SaveMessageInput : VersionedSubscriber<ChatData>
    {
        private InputField inputField;
        private Friend cachedLastActiveChatFriend;

        private void Awake()
        {
            inputField = GetComponent<InputField>();
        }

        protected override void onEnable()
        {
            base.onEnable();
            StartCoroutine(setInputFieldTextToSavedMessageInput());
        }

        protected override void modelChanged()
        {
            base.modelChanged();
            cachedLastActiveChatFriend = model.LastActiveChatFriend;
        }

        protected override void dirtyUpdate()
        {
            if (model.LastActiveChatFriend != cachedLastActiveChatFriend)
            {
                model.SavedMessageInput = string.Empty;
                StartCoroutine(setInputFieldTextToSavedMessageInput());
                cachedLastActiveChatFriend = model.LastActiveChatFriend;
            }
        }

        public void SaveCurrentMessageInput(string messageInput)
        {
            if (!inputField.wasCanceled)
            {
                model.SavedMessageInput = messageInput;
            }
        }

        private IEnumerator setInputFieldTextToSavedMessageInput()
        {
            // onEnable can run before any model is assigned, so this waits one frame at a time
            // until one is.
            while (model == null)
            {
                yield return null;
            }

            inputField.text = model.SavedMessageInput;
            inputField.caretPosition = inputField.text.Length;
        }
    }
}
