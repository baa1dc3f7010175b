using phoenix.compositional.text;
using UnityEngine;

namespace phoenix.match.tutorial
{
    /// The tutorial's popup: its text, shown at one of its named places (a child of that name), hidden when empty.
    [RequireComponent(typeof(ObjectText))]
    public class TutorialPopup : MonoBehaviour
    {
        [SerializeField]
        private GameObject popup;

        public void SetLocation(string location)
        {
            var place = string.IsNullOrEmpty(location) ? null : transform.Find(location);
            if (place != null && popup != null)
            {
                popup.transform.position = place.position;
            }
        }

        public void SetPopup(string text)
        {
            GetComponent<ObjectText>().Text = text;
            if (popup != null)
            {
                popup.SetActive(!string.IsNullOrEmpty(text));
            }
        }
    }
}
