/*
 * Fixed per-node play settings: MovieToPlay and PlayImmediately decide whether the chapter button
 * starts a cinematic or a game, and Replayable keeps a completed node's button interactable.
 */
using solnerex.core.data.composition;

namespace phoenix.advancedCampaign.data
{
	public class CampaignNodePlayData : DataComponent
	{
		public readonly bool AllowDeckSelect;
		public readonly string MovieToPlay;
		public readonly bool PlayImmediately;
		public readonly bool Replayable;

		public CampaignNodePlayData(bool allowDeckSelect, string movieToPlay, bool playImmediately, bool replayable)
		{
			AllowDeckSelect = allowDeckSelect;
			MovieToPlay = movieToPlay;
			PlayImmediately = playImmediately;
			Replayable = replayable;
		}

		public override string ToString()
		{
			return string.Format("[NodePlayData: AllowDeckSelect={0}, MovieToPlay={1}, PlayImmediately={2}, Replayable={3}]", AllowDeckSelect, MovieToPlay, PlayImmediately, Replayable);
		}
	}
}
