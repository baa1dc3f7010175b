/*
 * Write-only Archetype property that passes each assigned archetype, null included, to the linked
 * ArchetypeRequester.
 */
using UnityEngine;
using phoenix.data.DeckEditor.render;
using solnerex.core.archetypes;

namespace phoenix.campaign
{

	public class CampaignCardReward : MonoBehaviour
	{
		[SerializeField] ArchetypeRequester ArchetypeRequester;

		public ArchetypeComponent Archetype { 
			set { this.ArchetypeRequester.Archetype = value; } 
		}
	}
}
