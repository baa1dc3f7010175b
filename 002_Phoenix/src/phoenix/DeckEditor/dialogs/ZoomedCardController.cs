/*
 * Opens a zoomed card prompt for a chosen card, reports the zoom to LocalCollectionViewState, and
 * clears the cursor's hover one frame later. Start must run before SetCard, since it wires the
 * zoom event and finds the cursor controller.
 */
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data.composition;
using phoenix.data;
using phoenix.projects.phoenix.data.UI;
using phoenix.renderer.configData;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using System.Collections;
using UnityEngine;

namespace phoenix.DeckEditor.dialogs
{
	public class ZoomedCardController : MonoBehaviour
	{
		[SerializeField]
		bool zoomWithCrafting;
		/// <summary>
		/// Read on each SetCard, so a change applies to the next prompt opened.
		/// </summary>
		public bool ZoomWithCrafting { get { return zoomWithCrafting; } set { zoomWithCrafting = value; } }

		CursorController cursorController;

		[SerializeField]
		private UnityEventArchID OnCardZoomed = new UnityEventArchID();

		DisplayPhoenixPrompt prompt;

		void Start()
		{
			solnerex.core.Finder.TryFind(out cursorController);
			OnCardZoomed.AddListener(solnerex.core.Finder.FindOrThrow<LocalCollectionViewState>().Event_OnPlayerZoomsCollectionCard);
		}

		public void SetCard(DataComposition card)
		{
			// A request made while the previous prompt is still open is ignored, so only one zoom
			// prompt exists at a time.
			if (prompt != null && !prompt.Completed)
			{
				return;
			}

			PhoenixCardArchetype archetype = card.GetOne<PhoenixCardArchetype>();
			prompt = new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new ZoomedCardPrompt(archetype, zoomWithCrafting));
			CommandUtil.Execute(prompt);

			// Listeners receive only the archetype ID, not the composition that was passed in.
			OnCardZoomed.Invoke(archetype.ArchetypeID);

			StartCoroutine(clearCursor());
		}

		IEnumerator clearCursor()
		{
			//On toggled off and on avoid multihover frame from clearing out the transition card.
			yield return null;
			cursorController.MouseExit();
		}
	}
}
