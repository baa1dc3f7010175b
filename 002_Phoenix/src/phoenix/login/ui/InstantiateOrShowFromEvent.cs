using UnityEngine;

namespace phoenix.login.ui
{
   /// <summary>
   /// Useful if you want to instantiate an asset the first time an event fires, but simply show the instance when the event fires after that.  This is useful if the instance's life is longer than one event firing.
   /// </summary>
   public class InstantiateOrShowFromEvent : MonoBehaviour
   {
      [SerializeField]
      private TriggeredInstantiator instantiator;
      private GameObject instance;

      public void Event_DisplayInstance()
      {
         // Unity's null check is also true once the instance has been destroyed, so a destroyed
         // instance is recreated on the next event.
         if (instance == null)
         {
            instance = instantiator.Instantiate();
         }
         else
         {
            instance.SetActive(true);
         }
      }
   }
}
