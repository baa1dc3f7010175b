/*
 * Shows how many chests of the configured type the profile has opened, looked up in
 * ProfileData.ChestsOpened. It shows "0" when there is no entry.
 */
using solnerex.core.data;
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.profile
{
    [RequireComponent(typeof(Text))]
    public class RewardOpenedRenderer : Subscriber<ProfileData>
    {

        private Text label = null;

        [SerializeField]
        private ChestRewardStates ChestType;

        private string zero = "0";

        protected override void start()
        {
            label = GetComponent<Text>();
        }

        protected override void modelChanged()
        {
            // The lookup key is the enum member's name, so the dictionary's keys must use those
            // names.
            var key = EnumUtil.GetName(ChestType);

            if(Model.ChestsOpened != null && Model.ChestsOpened.ContainsKey(key))
            {
                label.text = Model.ChestsOpened[key].ToString();
            }
            else
            {
                label.text = zero;
            }
        }
    }
}
