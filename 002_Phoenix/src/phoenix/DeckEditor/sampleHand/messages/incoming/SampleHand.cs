/*
 * The server's sample hand reply, read as JSON: the dealt archetype IDs and the number of redrawn
 * hands.
 */
using solnerex.core.data.JSON;
using solnerex.core.archetypes;
using JsonFx.Json;
using UnityEngine;

namespace phoenix.DeckEditor.sampleHand.messages.incoming
{
	[SolnerexJsonMessage(false)]
	public class SampleHand : NetworkMessageEvent
	{
		[JsonName("archetypes")]
		public ArchetypeID[] archetypes;

		[JsonName("redrawnHands")]
		public int redrawnHands;
	}
}
