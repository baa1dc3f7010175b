/*
 * Collects the scene services that the input states share and derives cursor values from the
 * current drag position. PlaymatInput creates one instance in Start. The tuning values come from
 * the owning PlaymatInput, which is looked up on first use.
 */
using solnerex.core;
using solnerex.core.input;
using phoenix.match.clickanddrag;
using phoenix.data;
using UnityEngine;


namespace phoenix.match.selection.input
{
	internal class PlaymatInputData
	{
		private PlaymatInput _playmatInput;
		/// <summary>
		/// Found on first use and cached for later reads.
		/// </summary>
		private PlaymatInput playmatInput
		{
			get
			{
				if( _playmatInput == null )
				{
					Finder.FindOrThrow<PlaymatInput>( out _playmatInput );
				}
				return _playmatInput;
			}
		}
			
		private readonly Camera dragCamera;

		internal readonly ClickAndDrag clickAndDrag;
		internal readonly AnimationMatchData match;
		internal readonly InputManager input;
		internal readonly CurrentMatch currentMatch;


		internal PlaymatInputData()
		{
			Finder.FindOrThrow<InputManager>( out this.input );
			Finder.FindOrThrow<ClickAndDrag>( out this.clickAndDrag );
			Finder.FindOrThrow<AnimationMatchData>( out this.match );
			Finder.FindOrThrow<CurrentMatch>( out this.currentMatch );
			this.dragCamera = Camera.main;
		}


		internal bool IsAboveMoat
		{
			get
			{
				// Takes a fraction of the camera's pixel height. For example, a 1080-pixel camera
				// with MoatHeight 0.15 puts the line at 162, and a drag y above 162 counts as
				// above the moat.
				float moatHeight = this.dragCamera.pixelHeight * playmatInput.MoatHeight;
				return ( this.clickAndDrag.DragPosition.y > moatHeight );
			}
		}


		internal Vector3 CursorWorldPosition
		{
			get
			{
				// Projects the drag point to 40 units in front of the main camera.
				float depthOfField = 40f;
				return Camera.main.ScreenToWorldPoint( VectorUtil.withZ( this.clickAndDrag.DragPosition, depthOfField ) );
			}
		}


		internal Vector3 CalculateVelocity(Vector3 currentVelocity, ref Vector3 lastPosition)
		{
			Vector3 delta = CursorWorldPosition - lastPosition;
			lastPosition = CursorWorldPosition;
			// The direction comes from this frame's displacement. The speed eases from the
			// previous magnitude toward that displacement, with t = deltaTime * VelocityAveraging,
			// which Lerp clamps to 1. For example, 0.016 * 10 moves 16% of the way. A zero
			// displacement gives a zero vector. lastPosition is updated through the ref so that
			// the caller carries it to the next frame.
			Vector3 velocity = delta.normalized * Mathf.Lerp(currentVelocity.magnitude, delta.magnitude, Time.deltaTime * playmatInput.VelocityAveraging);
			return velocity;
		}


	}
}
