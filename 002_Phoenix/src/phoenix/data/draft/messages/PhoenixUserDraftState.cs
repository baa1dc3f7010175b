/*
 * JSON data types for a user's draft state. PhoenixDraftState adds the draft mode to
 * DraftUserState, and PhoenixUserDraftState adds mode info. That mode info extends ModeInfo with a
 * list of opponents. Each opponent carries a name, an image string, a round number, an
 * availability status, and win and loss counts.
 */
using solnerex.core.draft.serialization;
using phoenix.enums;
using System.Collections.Generic;
using solnerex.core.localization;

namespace phoenix.data.draft.messages
{
	public class PhoenixUserDraftState : PhoenixDraftState
	{
		[JsonFx.Json.JsonName("modeInfo")]
		public PhoenixDraftModeInfo ModeInfo;
	}

	public class PhoenixDraftModeInfo : ModeInfo
	{
		[JsonFx.Json.JsonName("opponents")]
		public List<DraftOpponentInfo> Opponents;
	}

	public abstract class PhoenixDraftState : DraftUserState
	{
		[JsonFx.Json.JsonName("mode")]
		public DraftModes DraftMode;
	}

	public class DraftOpponentInfo
	{
		[JsonFx.Json.JsonName("opponentName")]
		public LocalizableText Name;
		
		[JsonFx.Json.JsonName("opponentImage")]
		public string Image;

		[JsonFx.Json.JsonName("roundNumber")]
		public int Round;

		[JsonFx.Json.JsonName("availability")]
		public OpponentStatus Status;

		[JsonFx.Json.JsonName("winCount")]
		public int Wins;

		[JsonFx.Json.JsonName("lossCount")]
		public int Losses;
	}
}
