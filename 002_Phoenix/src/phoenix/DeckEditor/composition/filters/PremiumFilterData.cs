/*
 * Card filter with separate flags for premium and non-premium cards. Each setter marks the data
 * dirty only when its value actually changes. Filtering counts as active once either flag is
 * turned off.
 */
using phoenix.data;

namespace phoenix.DeckEditor.composition.filters {
	internal class PremiumFilterData:global::deckeditor.data.DeckEditFilterData {

		private bool showPremium=true;
		public bool ShowPremium {
			get { return this.showPremium; }
			set {
				if (value == showPremium) {
					return;
				}
				this.showPremium=value;
				this.markDirty();
			}
		}

		private bool showNonPremium = true;
		public bool ShowNonPremium {
			get { return this.showNonPremium; }
			set {
				if(value == showNonPremium) {
					return;
				}
				this.showNonPremium = value;
				this.markDirty();
			}
		}

		public override bool FilteringActive{
			get { return !this.ShowPremium || !this.ShowNonPremium; }
		}

		public override bool Matches(PhoenixCardArchetype card) {
			// A card passes only if the flag for its own premium state is on, so with both flags
			// off no card matches.
			return (card.CardTypeData.IsPremium && showPremium) || (!card.CardTypeData.IsPremium && showNonPremium);
		}

		/// <summary>
		/// Goes through the setters, so subscribers are notified only if a flag was actually off.
		/// </summary>
		public override void Reset() {
			this.ShowPremium = true;
			this.ShowNonPremium = true;
		}
    }
}
