using UnityEngine;
using UnityEngine.UI;

namespace phoenix.cards.hangers
{
    /// A hanger beside a zoomed card: a box explaining a keyword, status or game term.
    public class Hanger : MonoBehaviour
    {
        [SerializeField]
        private Text description;

        /// <summary>
        /// Reads and writes the serialized Text, which must be assigned on the prefab.
        /// </summary>
        public string Description
        {
            get { return description.text; }
            set { description.text = value; }
        }
    }
}
