using System.Collections.Generic;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.renderer.configData;

namespace phoenix.dailyQuests.weeklyQuests
{
	/// <summary>
	/// Animates grayscale. Attached to GameObjects needing a separate renderer to handle grayscale.
	/// </summary>
	public sealed class AnimateGrayscale : RenderRequester
	{
		public float Gray = 0.0f;

		protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
		{
			foreach (KeyValuePair<DataComposition, VisibilityConfiguration> pair in cards)
			{
				// Every card gets the same value; a later change to Gray reaches the cards only
				// when updateCards runs again.
				pair.Value.GetOne<GrayConfig>().Gray = Gray;
			}
		}

		public override int Layer
		{
			get { return 224; }
		}
	}
}
