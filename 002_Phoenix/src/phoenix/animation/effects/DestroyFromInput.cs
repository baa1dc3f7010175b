/*
 * Each frame, checks the configured keys and, on the release of any one of them, runs
 * DetachOnDestroy for this object and then destroys the target object.
 */
using UnityEngine;

namespace phoenix.animation.effects
{
   /// <summary>
   /// Calls destoy commands when button is pressed.
   /// </summary>
   public class DestroyFromInput : MonoBehaviour
   {
      [SerializeField]
      private KeyCode[] validInputs;

      [SerializeField]
      private GameObject target;

      private void Update()
      {
         foreach (var input in validInputs)
         {
            if (Input.GetKeyUp(input))
            {
               destroyTarget();
            }
         }
      }

      private void destroyTarget()
      {
         // Runs against this component's own object, which need not be the same as target.
         DetachOnDestroy.RunDestroy(gameObject);

         Destroy(target);
      }
   }
}
