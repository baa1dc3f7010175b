/*
 * Wraps a card source as a versioned list of archetype stacks with a scroll position, for use by
 * the deck editor panels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

using solnerex.core;
using solnerex.core.collection;
using solnerex.core.data.composition;

using phoenix.DeckEditor;
using phoenix.deckEditor;
using phoenix.deckeditor.data;
using phoenix.enums;
using phoenix.preferences;

namespace deckeditor.data
{
	public abstract class DeckEditList : VersionedDataComponent {
		public IList<ArchetypeStack> Items
		{
			get
			{
				// When the advanced deck builder is disabled, draft-mode lists and lists that
				// carry a deck ID hide Power cards. In that case a new filtered list is built on
				// each read.
				if ((bool)Prefs.Instance.DisableAdvancedDeckBuilder)
				{
					if (this.GetOne<phoenix.data.GameModeData>().Mode == GameModes.Draft || Has<DeckIDComponent>())
					{
						return source.Items.Where(x => x.Archetype.CardTypeData.CardType != CardTypes.Power || x.Archetype.CardTypeData.CardType == null).ToList();
					}
				}

				return source.Items;
			}
		}

		private readonly VersionedProperty<Vector2> _scroll;

		public Vector2 Scroll {
			get { return _scroll.Value; }
			set { _scroll.Value = value; }
		}

		private readonly ICardSource source;

		protected DeckEditList (ICardSource source) {
			this.source = source;
			_scroll = new VersionedProperty<Vector2> (this.markDirty);
		}

		/// <summary>
		/// The version adds the component's own version to the source's count and stack versions
		/// and the preference version, so a change in any of them yields a new version.
		/// </summary>
		public override ulong Version {
			get { return base.Version + source.CountsVersion + source.StackVersion + Prefs.Instance.DisableAdvancedDeckBuilder.Version; }
		}

		public int TotalCardCount() {
			return source.TotalCardCount;
		}
	}
}
