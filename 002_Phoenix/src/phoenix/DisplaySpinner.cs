using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix
{
   /// <summary>
   /// Any scene that may go out to the server should have at minimum a spinner that furthers points towards the game could be frozen.
   /// </summary>
   public class DisplaySpinner : MonoBehaviour
   {
      [SerializeField]
      private GameObject spinnerDialog;

      [SerializeField]
      private float spinnerDelay;
      
      [SerializeField]
      private Text spinnerLabel;

      [SerializeField]
      private string spinnerLocKey = string.Empty;

      bool dismissed;

      void Start()
      {
         spinnerLabel.text = L.LT(spinnerLocKey);
      }
      /// <summary>
      /// Clearing the flag here keeps a dismissal from an earlier show from hiding this one.
      /// </summary>
      public void ShowSpinner()
      {
         dismissed = false;
         StartCoroutine(showSpinnerAfterDelay());
      }
      
      private IEnumerator showSpinnerAfterDelay()
      {
         yield return new WaitForSeconds(spinnerDelay);

         // If DismissSpinner ran during the delay, the dialog stays hidden, so short waits never
         // flash a spinner.
         if (!dismissed)
         {
            spinnerDialog.SetActive(true);
         }
      }

      public void DismissSpinner()
      {
         dismissed = true;
         spinnerDialog.SetActive(false);
      }
   }
}
