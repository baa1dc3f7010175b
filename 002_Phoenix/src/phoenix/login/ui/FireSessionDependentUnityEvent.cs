using solnerex.core;
using solnerex.core.session;
using UnityEngine;
using UnityEngine.Events;

namespace phoenix.login.ui
{
   /// <summary>
   /// There are some events, notably user ui events, which only make sense when the player has been logged in.  This allows these events to be varied based on login state.
   /// </summary>
   public class FireSessionDependentUnityEvent : MonoBehaviour
   {
      private SessionProvider session;

      [SerializeField]
      private UnityEvent loggedInEventToFire;

      [SerializeField]
      private UnityEvent loggedOutEventToFire;

      void Start()
      {
         session = solnerex.core.Finder.FindOrThrow<SessionProvider>();
      }

      public void Event_FireSubEvent()
      {
         // Login state is read when the event fires, not at Start, so the choice follows logins
         // and logouts made after the scene loaded.
         var eventToFire = session.Initialized ? loggedInEventToFire : loggedOutEventToFire;

         eventToFire.Invoke();
      }
   }
}
