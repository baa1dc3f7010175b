/*
 * Component whose Start callback runs no code when the object starts.
 */
using UnityEngine;

namespace phoenix.init
{
   public class EnforceScreenSettingsForMSSurface : MonoBehaviour
   {
      private void Start()
      {
      }
   }
}
