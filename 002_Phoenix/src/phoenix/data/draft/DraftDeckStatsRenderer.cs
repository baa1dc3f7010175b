using UnityEngine;
using UnityEngine.UI;

namespace phoenix.data.draft
{
	/// <summary>
	/// Renders the ratio of cards of <see cref="Cost"/> versus other entries in the <see cref="DraftDeckStatsData"/> provided.
	/// </summary>
	public sealed class DraftDeckStatsRenderer : VersionedSubscriber<DraftDeckStatsData>
	{
		[SerializeField]
		private Cost Cost;

		private Image sprite;

		private void Awake()
		{
			sprite = GetComponent<Image>();
		}

		protected override void dirtyUpdate()
		{
			sprite.fillAmount = base.Model.GetCostRatio(this.Cost);
		}
	}
}
