/*
 * Sets the attached Text to the result of L.LT for one of five serialized keys, picked by the
 * first color in the ColorsData model. start caches the Text, and each dirtyUpdate call rewrites
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using phoenix.enums;

namespace phoenix.campaign
{
    [RequireComponent(typeof(Text))]
    public sealed class SetTextFromColor : VersionedSubscriber<ColorsData>
    {
        [SerializeField]
        private string FireLocKey = string.Empty;
        [SerializeField]
        private string LightLocKey = string.Empty;
        [SerializeField]
        private string StormLocKey = string.Empty;
        [SerializeField]
        private string ShadowLocKey = string.Empty;
        [SerializeField]
        private string WildLocKey = string.Empty;

        private Text label;

        /// <summary>
        /// The Text component is guaranteed by RequireComponent, so GetComponent here does not come
        /// back empty; the base start runs first.
        /// </summary>
        protected override void start()
        {
            base.start();
            label = GetComponent<Text>();
        }

        protected override void dirtyUpdate()
        {
            label.text = string.Empty;
            // Only the first color picks the key; the key names do not match their colors: Justice
            // uses LightLocKey, Time uses WildLocKey and Primal uses StormLocKey.
            switch(model.First())
            {
                case Colors.Fire:
                // Any color not listed below falls through to the Fire key.
                default:
                    label.text = L.LT(FireLocKey);
                    break;
                case Colors.Justice:
                    label.text = L.LT(LightLocKey);
                    break;
                case Colors.Time:
                    label.text = L.LT(WildLocKey);
                    break;
                case Colors.Primal:
                    label.text = L.LT(StormLocKey);
                    break;
                case Colors.Shadow:
                    label.text = L.LT(ShadowLocKey);
                    break;
            }
        }
    }
}
