/*
 * Holds, per campaign, whether its completion should be animated and an optional forced scene.
 * CompletionAnimated clears the flag, adds this campaign's ID string to the provider's collection
 * of animated campaigns, and saves that whole collection as one '|'-joined preference. Clone
 * copies the flag, scene and ID into a fresh instance.
 */
using System.Linq;

using solnerex.core.data.composition;
using phoenix.preferences;
using phoenix.advancedCampaign;
using solnerex.core;

namespace phoenix.advancedCampaign.data
{
	public class AdvancedCampaignAnimateCompletionData : DataComponent
	{
		private AdvancedCampaignProvider advancedCampaignProvider;

		private bool animateCompletion;

		/// <summary>
		/// PhxScenes.Null means no forced scene; PlayAdvancedCampaignCinematic then picks the
		/// destination itself.
		/// </summary>
		public PhxScenes SceneForceTransition;
		
		private string campaignIDString;

		public AdvancedCampaignAnimateCompletionData(string campaignIDString)
		{
			this.campaignIDString = campaignIDString;
			
			// FindOrThrow here means constructing this data, including through Clone, requires a
			// provider to exist.
			advancedCampaignProvider = Finder.FindOrThrow<AdvancedCampaignProvider>();
		}
	
		public bool AnimateCompletion
		{
			get
			{
				return animateCompletion;
			}

			set
			{
				animateCompletion = value;
			}
		}

		public void CompletionAnimated()
		{
			AnimateCompletion = false;

			advancedCampaignProvider.CompletionAnimatedCampaigns.Add(campaignIDString);
			
			// Example: with entries "A" and "B" the preference becomes "A|B"; the full collection
			// is rewritten each call, not appended.
			var allCompletions = advancedCampaignProvider.CompletionAnimatedCampaigns.Select(x => x.ToString()).ToArray();
			
			var allCompletionsPref = string.Join("|", allCompletions);
			
			var seenCampaignCompletionsPref = Prefs.Instance.SeenCampaignCompletions;
			
			seenCampaignCompletionsPref.Set(allCompletionsPref);
		}

		public override string ToString()
		{
			return base.ToString() + "- Animate Completion: " + animateCompletion;
		}
		
		public override DataComponent Clone()
		{
			return new AdvancedCampaignAnimateCompletionData(campaignIDString)
			{
				animateCompletion = animateCompletion, 
				SceneForceTransition = SceneForceTransition,
				campaignIDString = campaignIDString
			};
		}
	}
}
