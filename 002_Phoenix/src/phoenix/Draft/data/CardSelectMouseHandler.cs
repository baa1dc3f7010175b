/*
 * Base mouse handler for card views: a second after start it looks up the command executor and
 * input manager and subscribes to drag, click and long-press events on its transform. Ending a
 * drag runs a DeckEditorEndDrag command for this subscriber's data, and subclasses supply click
 * handling and the zoom view. Helpers compare press movement on each axis and open the zoomed card
 * view for an archetype stack under the press.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.events;
using solnerex.core.input;
using solnerex.core.input.click;
using solnerex.core.input.drag;
using solnerex.core.input.transforms;
using phoenix.data;
using System.Collections;
using phoenix.DeckEditor.dialogs;
using phoenix.deckeditor.commands;
using phoenix.deckeditor.data;
using phoenix.deckEditor;
using UnityEngine;


namespace phoenix.draft.data
{
	public abstract class CardSelectMouseHandler : Subscriber
	{
		public GameObject DraggingObject
		{
			get { return draggingObject; }
		}

		protected InputManager input;
		protected CommandExecutor executor;
		protected GameObject draggingObject;

		protected override void start()
		{
			StartCoroutine(delayedStart());
		}

		private IEnumerator delayedStart()
		{
			// Nothing is registered for the first second, so events in that window go unhandled
			// and executor stays null until then.
			yield return new WaitForSeconds(1.0f);
			executor = Finder.FindOrThrow<CommandExecutor>();
			this.input = InputManager.Find();
			transform.AddListener<DragStartedEvent>(handleDragStart);
			transform.AddListener<DragEndedEvent>(handleDragEnd);
			transform.AddListener<ClickedEvent>(handleClick);
			transform.AddListener<LongPressStartedEvent>(handleLongClickStarted);
			transform.AddListener<LongPressEndedEvent>(handleLongClickEnded);
		}

		/// <summary>
		/// Removes the same five listeners; this also runs if the object is destroyed before the
		/// delayed registration happened.
		/// </summary>
		protected override void onDestroy()
		{
			transform.RemoveListener<DragStartedEvent>(handleDragStart);
			transform.RemoveListener<DragEndedEvent>(handleDragEnd);
			transform.RemoveListener<ClickedEvent>(handleClick);
			transform.RemoveListener<LongPressStartedEvent>(handleLongClickStarted);
			transform.RemoveListener<LongPressEndedEvent>(handleLongClickEnded);
		}

		protected virtual void handleDragStart(DragStartedEvent evt)
		{

		}

		protected virtual void handleDragEnd(DragEndedEvent evt)
		{
			// The end-of-drag command gets this subscriber's inherited data composition, which
			// must contain an ArchetypeDragState, together with the press that ended the drag.
			executor.Execute(new DeckEditorEndDrag(data, evt.Press));
			draggingObject = null;
		}

		protected abstract void handleClick(ClickedEvent evt);

		/// <summary>
		/// Compares absolute displacement from press-down to now; a move of (5, -8) counts as
		/// vertical. Equal displacement, including no movement, makes both helpers return false.
		/// </summary>
		protected bool movedHorizontally(Press press)
		{
			var distanceAway = press.Current.Position - press.Down.Position;
			return Mathf.Abs(distanceAway.x) > Mathf.Abs(distanceAway.y);
		}

		protected bool movedVertically(Press press)
		{
			var distanceAway = press.Current.Position - press.Down.Position;
			return Mathf.Abs(distanceAway.y) > Mathf.Abs(distanceAway.x);
		}

		protected virtual void handleLongClickEnded(LongPressEndedEvent evt)
		{
		}

		protected virtual void handleLongClickStarted(LongPressStartedEvent evt)
		{
		}

		/// <summary>
		/// Zooms only when the pressed object has a SubscriptionProvider ancestor whose data holds
		/// an ArchetypeStack, and only while nothing is being dragged.
		/// </summary>
		protected void tryZoom(TransformPressEvent evt)
		{
			var gameObjectSubscriber = evt.Press.Down.Hit.Value
				.Transforms.GetComponentInVisualAncestry<SubscriptionProvider>();
			if (gameObjectSubscriber != null
				&& gameObjectSubscriber.Data != null
				&& gameObjectSubscriber.Data.Has<ArchetypeStack>())
			{
				if (evt.Press.Down.Hit.Value.Transforms[0] != null &&
					draggingObject == null)
					zoomController.SetCard(gameObjectSubscriber.Data
						.GetOne<ArchetypeStack>().Archetype);
			}
		}

		protected abstract ZoomedCardController zoomController { get; }
	}
}
