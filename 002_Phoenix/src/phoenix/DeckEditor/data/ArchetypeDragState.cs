/*
 * Holds the current drag as a versioned data component: where the drag started, the press driving
 * it and the card stack being dragged. StartDrag sets all three and EndDrag resets them to Off and
 * null, so readers see a consistent start or end.
 */
using solnerex.core.data.composition;
using solnerex.core.input;
using phoenix.deckEditor;

namespace phoenix.deckeditor.data
{
	public class ArchetypeDragState : VersionedDataComponent
	{
		/// <summary>
		/// Backed by a VersionedProperty built with markDirty as its change hook, so setting a new
		/// value bumps the component version.
		/// </summary>
		public DragStates State
		{
			get
			{
				return _State.Value;
			}
			private set { _State.Value = value; }
		}

		public Press DragPress
		{
			get { return _DragPress; }
			private set
			{
				// Assigning the same reference again leaves the version unchanged.
				if (_DragPress != value)
				{
					_DragPress = value;
					markDirty();
				}
			}
		}

		public ArchetypeStack DraggingCard
		{
			get { return _DraggingCard; }
			private set
			{
				if (_DraggingCard != value)
				{
					_DraggingCard = value;
					markDirty();
				}
			}
		}

		public ArchetypeDragState()
		{
			_State = new VersionedProperty<ArchetypeDragState.DragStates>(markDirty, DragStates.Off);
		}

		public void StartDrag(DragStates state, Press press, ArchetypeStack card)
		{
			State = state;
			DragPress = press;
			DraggingCard = card;
		}

		public void EndDrag()
		{
			State = DragStates.Off;
			DragPress = null;
			DraggingCard = null;
		}
		private readonly VersionedProperty<DragStates> _State;
		private Press _DragPress;
		private ArchetypeStack _DraggingCard;

		public enum DragStates
		{
			Off,
			DraggingFromAvailable,
			DraggingFromDeck,
			DraggingFromSideboard
		}
	}
}
