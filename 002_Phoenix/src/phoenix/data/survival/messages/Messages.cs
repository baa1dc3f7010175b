/*
 * Defines the survival-mode network messages: JSON-mapped incoming events carrying a status, a
 * progress update, an error text or a reward schedule. Outgoing builders return plain dictionaries
 * with a name entry and, for start, a nested value entry.
 */
using solnerex.core;
using phoenix.enums;
using solnerex.core.localization;
using solnerex.core.data.JSON;
using System.Collections.Generic;
using solnerex.core.deck;
using solnerex.core.archetypes;
using JsonFx.Json;

namespace phoenix.data.survival.messages
{
	[SolnerexJsonMessage]
	public class SurvivalModeStatus : NetworkMessageEvent
	{
		/// <summary>
		/// JsonName maps the wire key to the field, so the field name itself is not what is
		/// serialized.
		/// </summary>
		[JsonName("status")]
		public SurvivalStatus Status;
	}

	[SolnerexJsonMessage]
	public class SurvivalModeProgress : NetworkMessageEvent
	{
		[JsonName("newStatus")]
		public SurvivalStatus NewStatus;
	}

	[SolnerexJsonMessage]
	public class SurvivalModeError : NetworkMessageEvent
	{
		[JsonName("msg")]
		public LocalizableText Msg;
	}

	[SolnerexJsonMessage]
	public class SurvivalModeRewards : NetworkMessageEvent
	{
		// int is reward index, list<objects> are the rewards themselves
		[JsonName("totalRewardSchedule")]
		public Dictionary<int, List<ChestRewardStates>> Rewards;
	}

	/// <summary>
	/// Each builder returns a fresh dictionary per call, so a caller may alter the result without
	/// affecting others.
	/// </summary>
	public static class Outgoing
	{
		public static object SurvivalModeGetStatus()
		{
			return new Dictionary<string, object>
			{
				{"name", "SurvivalModeGetStatus"}
			};
		}

		public static object SurvivalModeGetRewards()
		{
			return new Dictionary<string, object>
			{
				{ "name", "SurvivalModeGetRewards" }
			};
		}

		public static object SurvivalModeClaimRewards()
		{
			return new Dictionary<string, object>
			{
				{ "name", "SurvivalModeClaimRewards" }
			};
		}

		public static object SurvivalModeReset()
		{
			return new Dictionary<string, object>
			{
				{ "name", "SurvivalModeReset" }
			};
		}

		/// <summary>
		/// Starting without a totem omits the totemID key entirely rather than sending a null.
		/// </summary>
		public static object SurvivalModeStart(DeckID deck)
		{
			return new Dictionary<string, object>
			{
				{"name", "SurvivalModeStart"},
				{"value", new Dictionary<string, object>
					{
						{"deck", deck}
					}
				}
			};
		}

		/// <summary>
		/// Used by BeginSurvival; the nested value holds deck and totemID side by side.
		/// </summary>
		public static object SurvivalModeStart(DeckID deck, ArchetypeID totemID)
		{
			return new Dictionary<string, object>
			{
				{"name", "SurvivalModeStart"},
				{"value", new Dictionary<string, object>
					{
						{"deck", deck},
						{ "totemID", totemID }
					}
				}
			};
		}

		public static object SurvivalModePlayGame()
		{
			return new Dictionary<string, object>
			{
				{ "name", "SurvivalModePlayGame" }
			};
		}
	}
}
