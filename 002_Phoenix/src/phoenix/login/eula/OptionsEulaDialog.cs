/*
 * Closes this dialog and returns to the options screen, looking up the options controller on first
 * use and caching it.
 */
using UnityEngine;

namespace phoenix.login.eula
{
   public class OptionsEulaDialog : MonoBehaviour
   {
      OptionsDialogController _optionsDialog;
      OptionsDialogController optionsDialog
      {
         get
         {
            // When no controller is found, the cache stays null and the search is repeated on the
            // next access.
            if (_optionsDialog == null)
            {
               _optionsDialog =  FindObjectOfType<OptionsDialogController>();
            }
            return _optionsDialog;
         }
      }

      public void Event_CloseDialog()
      {
         optionsDialog.ShowOptions(true);
         gameObject.SetActive(false);
      }
   }
}
