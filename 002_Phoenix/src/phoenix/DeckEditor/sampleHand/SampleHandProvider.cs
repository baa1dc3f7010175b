/*
 * Holds the current sample hand for views. Set resolves the message's IDs to archetypes, sorts
 * them with mana cards to the left, stores the redraw count and bumps Version. Showing bumps
 * Version only when its value changes.
 */
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.data;
using phoenix.DeckEditor.sampleHand.messages.incoming;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using solnerex.core.data.composition;

namespace phoenix.DeckEditor.sampleHand
{
	class SampleHandProvider : MonoBehaviour, IVersionedModel
	{
		internal readonly List<ArchetypeComponent> Archetypes = new List<ArchetypeComponent>();

		internal int DiscardedCount { get; private set; }

		private bool _showing;
		public bool Showing
		{
			get { return _showing; }
			set { if (_showing != value) { _showing = value; Version++; } }
		}

		public void Set(SampleHand msg)
		{
			var arches = Finder.FindOrThrow<Archetypes>();

			Archetypes.Clear();
			var archetypesCopy = msg.archetypes.Select(a => arches.All[a]).ToList();
			archetypesCopy.Sort(SortUtil.SortManaToLeftArchetypes);
			Archetypes.AddRange(archetypesCopy);
			DiscardedCount = msg.redrawnHands;
			Version++;
		}

		public ulong Version { get; private set; }
		/// <summary>
		/// Written by the animator each frame and read by FetchSampleHand; it does not change
		/// Version.
		/// </summary>
		public bool ReadyForNewCards { get; set; }
	}
}
