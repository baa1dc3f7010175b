/*
 * Keeps a reveal dialog in step with the match's current selection choice, checked every frame in
 * Update. When the choice node changes, any open dialog is closed, and while a choice exists with
 * no dialog open and no suppression, a dialog matching the choice's type is opened. Suppression is
 * stored only as the undo button's active state, while collapse is set by events and cleared once
 * no choice remains. For detailed reveal choices it builds temporary entities in the selection
 * timeline and hands them to the dialog.
 */
using UnityEngine;
using System.Linq;
using solnerex.core;
using solnerex.core.match;
using solnerex.core.match.messages;
using solnerex.core.match.data;
using solnerex.core.match.selection;
using phoenix.match.selection;
using phoenix.match.delorean;

namespace phoenix.match.data
{
	public class DialogSelectionResponder : MonoBehaviour
	{
		[SerializeField]
		private GameObject undoSuppressButton;

		private ISelectionNode cachedCurrentSelection = null;
		private Selection selection;
		private StackCountDisplay countDisplay;
		private RevealDialogInstantiator revealInstantiator;

		private bool Collapsed { get; set; }
		/// <summary>
		/// Suppression has no field of its own: the undo button being active is the flag, so
		/// Event_SuppressDialog and Event_UnsuppressDialog toggle it by showing or hiding the
		/// button.
		/// </summary>
		private bool Suppressed { get { return undoSuppressButton.activeSelf; } }

		public bool CanSuppress
		{
			get
			{
				return revealInstantiator.RevealIsOpened && revealInstantiator.RevealIsSuppressable && !Suppressed;
			}
		}

		/// <summary>
		/// Works out to !CanSuppress || Collapsed, so it is true whenever the reveal dialog is not
		/// blocking: none open, not suppressable, already suppressed, or collapsed.
		/// </summary>
		public bool CanDisplayOverride
		{
			get
			{
				return !revealInstantiator.RevealIsOpened
					|| !revealInstantiator.RevealIsSuppressable
					|| Collapsed
					|| Suppressed;
			}
		}

		public void Event_SuppressDialog()
		{
			if (CanSuppress)
			{
				undoSuppressButton.SetActive(true);
			}
		}

		public void Event_UnsuppressDialog()
		{
			undoSuppressButton.SetActive(false);
		}

		public void Event_Collapsed()
		{
			Collapsed = true;
		}

		public void Event_Uncollapsed()
		{
			Collapsed = false;
		}

		void Awake()
		{
			Finder.TryFind(out selection);
			Finder.TryFind(out countDisplay);
			revealInstantiator = GetComponent<RevealDialogInstantiator>();
		}

		void Start()
		{
            cachedCurrentSelection = null;
		}

		void Update()
		{
			// Reference comparison of choice nodes; nothing is closed while the cached value is
			// still null, as on the first frame after Start.
			if (cachedCurrentSelection != selection.CurrentChoice)
			{
				if (cachedCurrentSelection != null && revealInstantiator.RevealIsOpened)
				{
					revealInstantiator.CloseDialog();
				}
				cachedCurrentSelection = selection.CurrentChoice;
			}

			// The stack count display is cleared every frame while there is nothing to choose or
			// the dialog is collapsed.
			if (selection.CurrentChoice == null || Collapsed)
			{
				countDisplay.Clear();
			}
			if (selection.CurrentChoice == null)
			{
				Collapsed = false;
			}
			// The RevealIsOpened check makes this open at most one dialog per choice; after a
			// close above, the new choice's dialog opens in the same frame.
			if (selection.CurrentChoice != null && !revealInstantiator.RevealIsOpened && !Suppressed)
			{
				displayRevealDialogFromChoice();
			}
		}

		private void displayRevealDialogFromChoice()
		{
			// Type checks run in this order, so a node implementing several of these interfaces
			// gets the first matching dialog.
			if (selection.CurrentChoice is ICustomChoice)
			{
				revealInstantiator.OpenCustomChoiceDialog((ICustomChoice)selection.CurrentChoice);
			}
			else if (selection.CurrentChoice is IArchetypeCustomChoice)
			{
				revealInstantiator.OpenArchetypeCustomChoiceDialog((IArchetypeCustomChoice)selection.CurrentChoice);
			}
			else if (selection.CurrentChoice is IRevealChoice)
			{
				throw new System.Exception("IRevealChoice is obsolete for Phoenix! (Or it should be!) Do we need this? (CurrentChoice is " + selection.CurrentChoice + ")");
			}
			else if (selection.CurrentChoice is IDetailedRevealChoice)
			{
				AnimationMatchData data = AnimationMatchData.Find();
				SelectionTimeline selectionTimeline = MatchQueues.Find().GetSelectionTimeline();

				// Entities from the previous reveal are dropped before this reveal's entities are
				// added.
				data.TemporaryEntities.Clear();
				foreach (SerializedEntity serializedEntity in ((IDetailedRevealChoice)selection.CurrentChoice).RevealedEntities)
				{
					int outputTargetCount = -1;
					// With no valid target counts at all, every revealed entity is shown;
					// otherwise only entities whose EntityID is a key in ValidTargetCounts are
					// shown. The retrieved count itself is not used further.
					if (!((IDetailedRevealChoice)selection.CurrentChoice).ValidTargetCounts.Any()
						|| ((IDetailedRevealChoice)selection.CurrentChoice).ValidTargetCounts.TryGetValue(serializedEntity.EntityID, out outputTargetCount))
					{
						EntityComponent parent;
						// The lookup result is not checked, so the temporary entity is created
						// with whatever parent the lookup leaves, if the parent ID is unknown.
						selectionTimeline.Entities.All.TryGetValue(serializedEntity.ParentID, out parent);
						EntityComponent entity = selectionTimeline.Entities.CreateTemporary(((IDetailedRevealChoice)selection.CurrentChoice).RevealedEntitiesByID[serializedEntity.EntityID], parent);
						data.TemporaryEntities.Add(entity);
					}
				}

				revealInstantiator.OpenRevealDialog(data.TemporaryEntities, selection.CurrentChoice.MayAdvance);
			}
		}
	}
}
