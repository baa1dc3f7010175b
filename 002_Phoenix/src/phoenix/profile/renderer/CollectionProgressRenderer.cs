/*
 * Fills an Image in proportion to the collection percentage from the subscribed model. It starts
 * empty and redraws on every model change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.profile.renderer
{
    [RequireComponent(typeof(Image))]
    internal class CollectionProgressRenderer :
         Subscriber<CollectionProgressData>
    {
        private Image img;

        protected override void start()
        {
            this.img = GetComponent<Image>();
            this.img.fillAmount = 0;
            if(this.Model != null)
                this.updateChart();
        }

        protected override void modelChanged()
        {
            this.updateChart();
        }

        private void updateChart()
        {
            // CollectionTotal is read as a percentage; 45 gives a fill of 0.45, and the 100f
            // divisor keeps the division in floating point.
            this.img.fillAmount = Model.CollectionTotal / 100f;
        }
    }
}
