/*
 * Each frame, shows or hides a target object based on whether the nearest ObjectText on this
 * object or a parent holds any text.
 */
using UnityEngine;

namespace phoenix.compositional.text
{
    public class ShowWithText : MonoBehaviour
    {
        public GameObject Object;
        public bool ShowIfText = true;

        private ObjectText text;

        // Use this for initialization
        private void Awake()
        {
            this.text = this.GetComponentInParent<ObjectText>();
        }

        // Update is called once per frame
        private void Update()
        {
            // With ShowIfText true, the object shows for non-empty text. With it false the result
            // inverts, so the object shows only for null or empty text.
            bool show = this.ShowIfText == !string.IsNullOrEmpty(this.text.Text);
            if (this.Object.activeSelf != show)
            {
                this.Object.SetActive(show);
            }
        }
    }
}
