/*
 * A network message holding the state of the weekly card reward, with its fields mapped from JSON
 * by JsonName. The getters trim '$' from both ends of Name or Description and pass the result to
 * L.LT; a null Name or Description throws.
 */
using solnerex.core.data.JSON;
using solnerex.core.achievements;
using solnerex.core.archetypes;
using JsonFx.Json;
using phoenix.data;
using System;
using UnityEngine;

namespace phoenix.dailyQuests.weeklyQuests
{
	[SolnerexJsonMessage(false)]
	public class WeeklyCardProgress : NetworkMessageEvent
	{
		[JsonName("active")]
		public bool						Active;

		[JsonName("expiresAt")]
		public long						ExpiresAt;

		[JsonName("earned")]
		public int						Earned;

		[JsonName("maxEarn")]
		public long						MaxEarn;

		[JsonName("earnable")]
		public bool						Earnable;

		[JsonName("name")]
		public string					Name;

		[JsonName("description")]
		public string					Description;

		[JsonName("archetypeID")]
		public ArchetypeID				ArchetypeID;

		public string 					GetLocalizedName() { return L.LT(Name.Trim(new char[]{'$'})); }
		public string 					GetLocalizedDescription() { return L.LT( Description.Trim(new char[]{'$'})); }
	}
}
