/*
 * Builds a BasicTieredProgress and groups it into one DataComposition with a name, a description,
 * an optional sprite and any extra components. It returns the progress component, not the
 * composition.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.data.composition;
using phoenix.data.basic;
using UnityEngine;

namespace phoenix.UI
{
    public static class TieredProgressUtil
    {
        public static BasicTieredProgress Get(string name, string body, float current, IList<float> thresholds, string imagePath, bool incrementOnPrevious,
            float previous, params DataComponent[] additionalComponents)
        {
            var progress = new BasicTieredProgress(current, thresholds, incrementOnPrevious, previous);
            var comps = new List<DataComponent>();
            comps.Add(progress);
            comps.Add(new BasicName(name));
            comps.Add(new BasicDescription(body));
            // A null or empty path adds no sprite. A path that loads nothing logs an error, and
            // the composition is still built without a sprite.
            if (!string.IsNullOrEmpty(imagePath))
            {
                var sprite = Resources.Load<Sprite>(imagePath);
                if (sprite == null)
                {
                    Debug.LogErrorFormat("No sprite loaded from path {0}.", imagePath);
                }
                else
                {
                    comps.Add(new BasicSprite(sprite));
                }
            }
            // Extra components go after the progress, name, description and sprite.
            comps.AddRange(additionalComponents);
            new DataComposition(comps);
            return progress;
        }
    }
}
