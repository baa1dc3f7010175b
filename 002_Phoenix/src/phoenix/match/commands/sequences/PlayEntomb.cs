/*
 * Shows the Entomb stack effect on a discarded card that has the Entomb keyword and no replacement
 * death, then waits until the effect reports Blocking.
 */
using solnerex.core.commands;
using System.Collections;
using System.Linq;
using solnerex.core.match;
using phoenix.data.Cards;
using solnerex.core.rendererManagement;
using phoenix.animation;
using phoenix.match.animation.effects;
using UnityEngine;

namespace phoenix.match.commands.sequences {
  public sealed class PlayEntomb : Command {
    readonly EntityComponent discardedEntity;
    readonly RendererManager renderers;

    internal PlayEntomb( EntityComponent discardedEntity, RendererManager renderers ) {
      this.discardedEntity = discardedEntity;
      this.renderers = renderers;
    }

    protected override IEnumerator execute() {

      var hangerData = discardedEntity.GetOne<HangerData>();
      
      if( hangerData.KeywordsAndGameTerms.Contains( "Entomb" ) 
        && string.IsNullOrEmpty(hangerData.ReplacementDeath) ) {

        // The card's configuration from renderers.GetCards(96) gives the location where the effect
        // is created.
        var loc = renderers.GetCards( 96 )[discardedEntity];
        var effects = EffectManager.Get();
        const string effectName = "StackEffects/stackFX_trigger_Entomb";
        var resource = (GameObject)Resources.Load(effectName);
        var entombEffect = effects.CreateEffect(discardedEntity, resource, loc, false, false);

        // Polls once per frame and finishes only once the effect's Blocking becomes true.
        while (!entombEffect.Blocking) {
          yield return null;
        }
      }

    }
  }
}
