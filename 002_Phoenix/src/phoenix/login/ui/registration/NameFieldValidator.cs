/*
 * Filters characters typed into a name InputField: any non-letter becomes '\0', which Unity's
 * InputField drops, and the first character typed into an empty field is uppercased.
 */
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.login.ui.registration {
  [RequireComponent(typeof(InputField))]
  public class NameFieldValidator : MonoBehaviour {
    [SerializeField]
    private InputField InputField;

    private void Start() {
      if( InputField == null ) {
        InputField = GetComponent<InputField>();
      }

      InputField.onValidateInput += ( input, charIndex, addedChar ) => ValidateNameChar( input, addedChar );
    }

    char ValidateNameChar( string currentText, char addedChar ) {
      if( !char.IsLetter( addedChar ) ) {
        addedChar = '\0';
      }

      // currentText is the text before this character is added, so only the opening letter is
      // uppercased.
      if( currentText == string.Empty ) {
        addedChar = char.ToUpper( addedChar );
      }

      return addedChar;
    }
  }
}
