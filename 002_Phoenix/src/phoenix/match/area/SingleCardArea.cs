/*
 * Places the single card Card at this object's transform and marks it shown whenever the render
 * requester asks for card configurations. When MOZType is not None, it also copies the serialized
 * MOZ settings into the card's configuration.
 */
using phoenix.renderer.configData;
using solnerex.core.rendererManagement.configData;
using solnerex.core.rendererManagement;
using solnerex.core.data.composition;
using System.Collections.Generic;
using solnerex.core.match;
using UnityEngine;

namespace phoenix.match.area {
  public class SingleCardArea : RenderRequester {
    public DataComposition Card;

    [SerializeField] MOZPosition MOZPosition;
    [SerializeField] bool AnimateMOZ = true;
    [SerializeField] MOZType MOZType = MOZType.None;
    [SerializeField] float MOZDelay = 0.4f;

    protected override void updateCards( IDictionary<DataComposition, VisibilityConfiguration> cards ) {
      var card = getConfig( cards, Card );

      card.Transform = new GlobalTransform( transform );
      card.Show = true;

      // With MOZType None the MOZ configuration is left as it is; otherwise the cast throws if the
      // config is not a PhoenixConfiguration.
      if( MOZType != MOZType.None ) {
        applyMOZConfig( ((PhoenixConfiguration)card).MOZConfig );
      }

    }

    void applyMOZConfig( MOZConfig config ) {
      config.Type = MOZType;
      config.Position = MOZPosition;
      config.Delay = MOZDelay;
      // NoAnimate is the inverse of AnimateMOZ, so the default of true means the MOZ is animated.
      config.NoAnimate = !AnimateMOZ;
    }

    public override int Layer {
      get {
        return 0;
      }
    }

  }
}
