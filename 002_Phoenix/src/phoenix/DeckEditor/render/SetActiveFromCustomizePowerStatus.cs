/*
 * Shows its elements only outside ranked mode and when not viewing the sideboard. The
 * DisableAdvancedDeckBuilder preference must also be true, and the deck must hold at least one
 * non-mana card.
 */
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.data;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using phoenix.data;
using phoenix.preferences;
using phoenix.enums;

namespace phoenix.DeckEditor.render
{
	internal sealed class SetActiveFromCustomizePowerStatus : VersionedSubscriber<global::deckeditor.data.DeckAndSideboardCards>
	{
		[SerializeField]
		private GameObject[] elementsToActivate = null;

		private bool cachedManaWizardActive;

		/// <summary>
		/// The preference is not part of the model version, so it is polled each frame, and any
		/// change forces a refresh.
		/// </summary>
		protected override void update()
		{
			base.update();

			if (cachedManaWizardActive != (bool)Prefs.Instance.DisableAdvancedDeckBuilder.Get())
			{
				cachedManaWizardActive = (bool)Prefs.Instance.DisableAdvancedDeckBuilder.Get();
				dirtyUpdate();
			}
		}
	
		protected override void dirtyUpdate()
		{
			var active = model.GetOne<GameModeData>().Mode != GameModes.Ranked && model.ArchetypeSource != ArchetypeSourceData.Sources.Sideboard;

			if (active)
			{
				var state = Prefs.Instance.DisableAdvancedDeckBuilder.Get();
				active = (bool)state && model.SingleSourceNonManaItemCount(ArchetypeSourceData.Sources.Deck) > 0;
			}

			for (int x = 0; x < elementsToActivate.Length; x++)
			{
				elementsToActivate[x].SetActive(active);
			}
		}
	}
}
