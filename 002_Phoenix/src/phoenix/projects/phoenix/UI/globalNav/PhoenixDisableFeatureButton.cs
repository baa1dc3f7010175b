/*
 * Each frame, after the base FeatureBehaviour update, sets whether the button can be pressed and
 * shows or hides it through its CanvasGroup. start caches the Button, the CanvasGroup and the
 * matchmaking provider that Update reads.
 */
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.switchboard;
using solnerex.core.matchmaking;
using phoenix.notifications;

namespace phoenix.projects.phoenix.UI.globalNav
{
  [RequireComponent ( typeof ( Button ) )]
  [RequireComponent ( typeof( CanvasGroup ) )]
  public class PhoenixDisableFeatureButton : FeatureBehaviour
  {
      public bool hideWhileSideboarding = true;

      public bool disableWhileInQueue = true;

      protected Button button;
      solnerex.core.matchmaking.MatchmakingProvider matchmaking;
      CanvasGroup canvasGroup;

      protected override void start()
      {
        button = GetComponent<Button>();
        matchmaking = MatchmakingProvider.Find();
        canvasGroup = GetComponent<CanvasGroup>();
      }
      protected override void dirtyUpdate()
      {
      }

      protected override void Update()
      {
        base.Update();
        // Example: not Bulwarked, not sidedecking, disableWhileInQueue true and
        // matchmaking.Current non-null gives false; while sidedecking the queue state is ignored.
        button.interactable =  !Bulwarked && (DeckEditScene.Sidedecking || !disableWhileInQueue || matchmaking.Current == null);

        // Hiding uses alpha 0 and a non-interactable group rather than deactivation, so Update
        // keeps running.
        if ( hideWhileSideboarding && DeckEditScene.Sidedecking )
        {
          canvasGroup.alpha = 0;
          canvasGroup.interactable = false;
        }
        else
        {
          canvasGroup.alpha = 1;
          canvasGroup.interactable = true;
        }
      }
  }
}
