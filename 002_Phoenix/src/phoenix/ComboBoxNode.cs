/*
 * One option in a BasicComboBox. Init sets its label and owning box, and it must run before
 * Select, which reports the label text back as the chosen option.
 */
using UnityEngine;
using UnityEngine.UI;

namespace phoenix
{
    public class ComboBoxNode : MonoBehaviour
    {
        public Text textObject;
        private BasicComboBox comboParent;

        public void Init(string newText, BasicComboBox comPar)
        {
            textObject.text = newText;
            comboParent = comPar;
        }

        public void Select()
        {
            comboParent.SetOptionSelected(textObject.text);
        }
    }
}
