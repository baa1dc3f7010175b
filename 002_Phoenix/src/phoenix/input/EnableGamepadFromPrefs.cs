using System.Collections;
using solnerex.core.input.compositeModule;
using solnerex.core.input.compositeModule.inputDetection;
using phoenix.preferences;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Linq;

namespace phoenix.input
{
   /// <summary>
   /// The goal of this class is solely to check for updates to the gamepad setting, and update the proper systems accordingly.  If you ever go impelment the gamepad module elsewhere, make sure this still gets called to turn it on/off appropriately, or something equivalent.
   /// </summary>
   [RequireComponent(typeof(EventSystem))]
   [RequireComponent(typeof(CompositeInputModule))]
   public class EnableGamepadFromPrefs : MonoBehaviour
   {
      [SerializeField]
      [Tooltip("The string type identifier of the gamepad module on this event system object.")]
      private string gamepadModuleTypeIdentifier = "Gamepad";

      private IEnumerator Start()
      {
         var inputDetector = GetComponent<InputDetector>();

         // Single throws unless exactly one module on this object has the configured identifier.
         var gamepadInputModule = GetComponents<CompositeInputModule>()
            .Single(m => m.TypeIdentifier == gamepadModuleTypeIdentifier);

         // Never exits, so a preference change made at any time is picked up within a frame.
         while (true)
         {
            #pragma warning disable 252

            // Idles while both the module and the detector match the preference. A mismatch on
            // either one resyncs both.
            while (gamepadInputModule.enabled == Prefs.Instance.EnableGamepadSupport &&
                   inputDetector.GamepadInputEnabled == Prefs.Instance.EnableGamepadSupport)
            {
               yield return null;
            }

            gamepadInputModule.enabled = Prefs.Instance.EnableGamepadSupport;
            inputDetector.GamepadInputEnabled = Prefs.Instance.EnableGamepadSupport;

            #pragma warning restore 252
         }
      }
   }
}
