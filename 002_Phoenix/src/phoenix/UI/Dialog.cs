/*
 * Base dialog that runs an optional confirm callback and destroys its own GameObject when closed.
 */
using System;
using solnerex.core;
using solnerex.core.match;
using UnityEngine;

using phoenix.data;
using phoenix.attributes;
using solnerex.core.ids;
using solnerex.core.account;

using phoenix.match.messages;
using phoenix.match.messages.effects;

namespace phoenix.UI
{
    public class Dialog : MonoBehaviour
    {
        /// <summary>
        /// NonSerialized keeps the callback out of Unity serialization, so it can only be set from
        /// code.
        /// </summary>
        [NonSerialized]
        public Action OnConfirm;
        public bool CloseOnConfirm = true;

        public void Close()
        {
            Destroy(gameObject);
        }

        public void Confirm()
        {
            if (OnConfirm != null)
            {
                OnConfirm();
            }

            if (CloseOnConfirm)
            {
                Close();
            }
        }

        /// <summary>
        /// Instantiates the given text dialog prefab under parent and returns the new copy; this
        /// dialog is left unchanged.
        /// </summary>
        public virtual Dialog Open(TextDialog prefab, Transform parent)
        {
            var dialog = GameObjectUtil.Instantiate(prefab, parent);
            return dialog;
        }
    }
}
