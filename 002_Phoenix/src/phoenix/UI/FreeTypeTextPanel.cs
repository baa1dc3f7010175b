/*
 * Exposes the text of an inspector-assigned FreeType text area as a plain string property, passing
 * reads and writes straight through.
 */
using UnityEngine;

namespace phoenix.UI
{
    public class FreeTypeTextPanel : MonoBehaviour
    {
        [SerializeField]
        private FreeTypePluginTextArea label;

        public string Text {
            get {
                return label.Text;
            }
            set {
                label.Text = value;
            }
        }

    }
}
