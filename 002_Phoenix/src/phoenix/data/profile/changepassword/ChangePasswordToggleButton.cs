using UnityEngine.UI;

namespace phoenix.data.profile.changepassword
{
    /// <summary>
    /// This class has the reponsibility of making the Show/Hide button for the ChangePasswordDialog work as intended.
    /// </summary>
    [UnityEngine.RequireComponent(typeof(UnityEngine.UI.Toggle))]
    public class ChangePasswordToggleButton : UnityEngine.MonoBehaviour
    {
        public InputField InputText;
        private Toggle toggle;
        
        private void Awake()
        {
            toggle = GetComponent<Toggle>();
        }
        
        private void Update()
        {
            // With the toggle on, the text shows plainly; with it off, the text is masked as a
            // password.
            var wantedType = toggle.isOn ? InputField.ContentType.Alphanumeric : InputField.ContentType.Password;
            if (InputText.contentType != wantedType)
            {
                InputText.contentType = wantedType;
                // Turning the object off and on makes the field rebuild its display under the new
                // content type. This happens only on a change, not every frame.
                InputText.gameObject.SetActive(false);
                InputText.gameObject.SetActive(true);
            }
        }
    }
}
