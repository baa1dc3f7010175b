/*
 * Highlights the avatar image the deck already uses. Each time the image model changes or the
 * component is enabled, the image name is compared with the deck's SelectedAvatarDataComponent. On
 * a match, the required Selector on this object selects it.
 */
using phoenix.data.Cards;
using solnerex.core;
using phoenix.data.DeckEditor.composition.components;
using phoenix.subscription;
using phoenix.data.DeckEditor.composition;
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.DeckEditor.select
{
	[RequireComponent (typeof (phoenix.subscription.Selector))]
	public class AutoSelectDeckImageIfAble : Subscriber<ImageData>
	{
		[SerializeField]
		private SubscriptionProvider deckSubscriptionProvider;

		private DeckEditScene deckEdit;

		public AutoSelectDeckImageIfAble() {
		}

		protected override void modelChanged ()
		{
			base.modelChanged();
			autoSelectAvatar();
		}

		private void autoSelectAvatar()
		{
			if (deckEdit == null) {
				// Resolved once and cached; throws if no DeckEditScene can be found.
				Finder.FindOrThrow (out deckEdit);
			}
			var selectedAvatar = deckSubscriptionProvider.Data.GetOne<SelectedAvatarDataComponent>();
			if (model != null && model.ImageName == selectedAvatar.ImageName) {
				GetComponent<Selector>().Select();
			}
		}

        protected override void onEnable()
        {
            base.onEnable();
            autoSelectAvatar();
        }
	}
}
