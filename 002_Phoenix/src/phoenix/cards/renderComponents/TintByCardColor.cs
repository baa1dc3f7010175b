/*
 * Tints the SafeMaterial on this object from the card colors in the subscribed ColorsData, and
 * recomputes the tint on each update while a model is present.
 */
using solnerex.core.render;
using solnerex.core.util;
using phoenix.enums;
using UnityEngine;

namespace phoenix.cards.renderComponents
{
    [RequireComponent(typeof(SafeMaterial))]
    public class TintByCardColor : Subscriber<ColorsData>
    {
        public Color Colorless = Color.grey;
        public Color Fire = Color.red;
        public Color Light = Color.yellow;
        public Color Storm = Color.blue;
        public Color Nature = Color.green;
        public Color Shadow = Color.black;
        public Color Multi = Color.white;

        public Color BaseTint = Color.black;

        protected override void update()
        {
            base.update();
            if (model != null)
            {
                var targetTint = getTintColor();
                // RGB adds the base tint to the color's tint, while alpha multiplies the two. With
                // the defaults, Fire red (1,0,0,1) plus black (0,0,0,1) gives (1,0,0,1).
                Color combinedTint = targetTint + BaseTint;

                combinedTint.a = targetTint.a * BaseTint.a;

                this.SafeMaterial().color = combinedTint;
            }
        }

        private Color getTintColor()
        {
            var color = Colorless;
            // Any multi-color card takes Multi, whatever its first color is.
            if (model.IsMultiColor)
            {
                color = Multi;
            }
            else
            {
                // Only the first color picks the tint, and some enum values map to fields with
                // different names, for example Primal to Storm and Time to Nature. Any value not
                // listed keeps Colorless.
                switch (model.First())
                {
                    case Colors.Colorless:
                        color = Colorless;
                        break;
                    case Colors.Fire:
                        color = Fire;
                        break;
                    case Colors.Justice:
                        color = Light;
                        break;
                    case Colors.Time:
                        color = Nature;
                        break;
                    case Colors.Shadow:
                        color = Shadow;
                        break;
                    case Colors.Primal:
                        color = Storm;
                        break;
                }
            }

            return color;
        }
    }
}
