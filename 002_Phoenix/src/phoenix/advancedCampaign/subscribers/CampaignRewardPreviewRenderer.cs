/*
 * On each model change, instantiates as children every GameObject that Resources holds at the
 * campaign's reward display path under the serialized folder.
 */
using UnityEngine;
using System.IO;
using phoenix.advancedCampaign.data;

namespace phoenix.advancedCampaign.subscribers
{
    public class CampaignRewardPreviewRenderer : Subscriber<phoenix.advancedCampaign.data.CampaignData>
    {
        [SerializeField] string prefabPath = "CampaignImages/Rewards/";

        protected override void modelChanged()
        {
			// For example "CampaignImages/Rewards/" plus "Gold" gives
			// "CampaignImages/Rewards/Gold". When nothing is found, nothing is created.
			var prefabs = Resources.LoadAll<GameObject>(Path.Combine(prefabPath, model.CampaignRewardDisplay));

            foreach (var prefab in prefabs)
            {
                GameObjectUtil.Instantiate(prefab, transform);
            }
        }
    }
}
