/*
 * On each color change, sets this GameObject's active state to statusToSet when the first color
 * differs from the configured one. When they match, the state is left unchanged.
 */
using UnityEngine;
using phoenix.enums;

namespace phoenix.campaign
{
    internal sealed class SetStatusFromColor : VersionedSubscriber<ColorsData>
    {
        [SerializeField] bool statusToSet = false;
        [SerializeField] Colors color = Colors.Colorless;

        protected override void dirtyUpdate()
        {
            if (this.model.First() != color)
            {
                this.gameObject.SetActive(statusToSet);
            }
        }
    }
}
