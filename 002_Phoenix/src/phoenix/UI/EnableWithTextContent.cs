using System;
using UnityEngine;
using UnityEngine.UI;


namespace phoenix.UI
{
    /// <summary>
    /// Get a string from a UI Text field or Freetype plugin, and enable some target object if it's not empty.
    /// </summary>
    class EnableWithTextContent : MonoBehaviour
    {
        [SerializeField]
        private GameObject enabledObject;

        private FreeTypePluginTextArea ftpTextArea;
        private Text text;

        /// <summary>
        /// A UI Text is preferred. The FreeType area is only looked up when there is no Text, and
        /// having neither fails at load.
        /// </summary>
        void Awake()
        {
            text = GetComponent<Text>();
            if (text == null)
            {
                ftpTextArea = GetComponent<FreeTypePluginTextArea>();
                if (ftpTextArea == null)
                {
                    throw new NullReferenceException(GetType() + " requires either a UI Text or FreeTypePluginTextArea component.");
                }
            }
        }
        private string textValue
        {
            get
            {
                return text != null ? text.text : ftpTextArea.Text;
            }
        }

        /// <summary>
        /// Polled every frame, so the target follows text changes with no event from the text
        /// source. Null and empty both hide it.
        /// </summary>
        void Update()
        {
            var shouldBeEnabled = !string.IsNullOrEmpty(textValue);
            enabledObject.SetActive(shouldBeEnabled);
        }
    }
}
