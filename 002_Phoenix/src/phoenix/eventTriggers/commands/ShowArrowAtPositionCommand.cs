/*
 * Tutorial command that registers an arrow with the TutorialArrow and, whenever the requester
 * calls updateCards, pins the arrow to a screen position once a delay has passed. execute starts
 * the timer, adds the arrow with updateCards as its callback and then calls configure. Subclasses
 * can override configure, arrowVisible, arrowLayer and getWorldPosition to hide the arrow or track
 * another target.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using solnerex.core.eventTriggers;

namespace phoenix.eventTriggers.commands {
	public class ShowArrowAtPositionCommand : Command {
		private const float PLAYMAT_REVERSE_VALUE = 6.0f;
		
		private readonly float arrowDelay;
		private readonly string optionalText;

		protected readonly ArrowID arrowID;
		private Vector3? optionalTextOffset;
		protected Vector3 position;
		
		private float startTime;
		private TutorialArrow arrow;
		private bool showWhileDragging;

		public ShowArrowAtPositionCommand( 
			Vector3 position, long delayMS, ArrowID arrowID, string optionalText = null, 
			bool showWhileDragging = false, Vector3? optionalTextOffset = null ) {
			this.position = position;
			// Float division keeps the fraction, so a delayMS of 1500 becomes 1.5 seconds.
			arrowDelay = (delayMS / 1000.0f);
			this.arrowID = arrowID;
			this.optionalText = optionalText;
			this.showWhileDragging = showWhileDragging;
			this.optionalTextOffset = optionalTextOffset;
		}

		protected override IEnumerator execute() {
			startTime = Time.time;
			
			arrow = Finder.FindOrThrow<TutorialArrow>();
			
			arrow.AddArrow( arrowID, new ObjectlessRenderRequester( updateCards, arrowLayer ) );
			
			configure();
			
			yield break;
		}
		
		
		protected virtual void configure() {}
		
		
		protected void updateCards( IDictionary<DataComposition, VisibilityConfiguration> cards, ObjectlessRenderRequester requester ) {
			if( arrowVisible() ) {
				if( Time.time - startTime >= arrowDelay ) {
					// Viewport coordinates run from 0 to 1, so setting both anchors to the same
					// point pins the arrow's rect there whatever the screen size.
					var viewportPoint = Camera.main.WorldToViewportPoint( getWorldPosition( cards ) );
					var rectTransform = arrow.GetComponent<RectTransform>();
					
					rectTransform.anchorMin = viewportPoint;
					rectTransform.anchorMax = viewportPoint;
					
					arrow.SetText( optionalText, optionalTextOffset );
					arrow.Show( showWhileDragging );
					// Points the arrow the other way when the target's z exceeds 6; for example, z
					// 7 reverses it and z 5 does not.
					arrow.Reverse( position.z > PLAYMAT_REVERSE_VALUE );
				}
			} else {
				// While the arrow is hidden the timer keeps restarting, so the delay counts from
				// when the arrow last became visible.
				startTime = Time.time;
			}
		}
		
		
		protected virtual bool arrowVisible() {
			return true;
		}
		
		
		protected virtual int arrowLayer {
			get { return 32; }
		}


		protected virtual Vector3 getWorldPosition( IDictionary<DataComposition, VisibilityConfiguration> cards ) {
			return position;
		}
	}
}
