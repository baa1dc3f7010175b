/*
 * Runs playmat input as a state machine that advances one step per frame. Each Update steps the
 * current InputState coroutine, and starts a fresh AwaitPress when there is no state or the last
 * one has completed. States hand control to the next state through EnterNewState. They return to
 * idle through AwaitNextPress, which drops the state so that the next Update recreates AwaitPress.
 * PlaymatInputData and PressExtensions read the serialized tuning values.
 */
using UnityEngine;
using phoenix.match.clickanddrag;
using phoenix.match.selection.input.states;
using solnerex.core;
using solnerex.core.video;


namespace phoenix.match.selection.input
{
	internal class PlaymatInput : MonoBehaviour
	{
		private ClickAndDrag clickAndDrag;

		[SerializeField]
		bool showLog;

		[SerializeField]
		float slopInches = 0.3f;
		public float SlopInches { get { return slopInches; } }

		[SerializeField]
		float longPressTimeout = 0.3f;
		public float LongPressTimeout { get { return longPressTimeout; } }

		[SerializeField]
		float moatHeight = 0.15f;
		public float MoatHeight { get { return moatHeight; } }

		[SerializeField]
		float velocityAveraging = 10f;
		public float VelocityAveraging { get { return velocityAveraging; } }

		/// <summary>
		/// Converts the slop from inches to screen units: 0.3 inches at a DPI of 160 gives 48.
		/// </summary>
		public float ClickSlop { get { return SlopInches * ScreenResolution.DPI; } }

		public PlaymatInputData InputData { get; private set; }

		InputState currentState;
		bool inputAllowed = true;


		public void SetInputAllowed( bool allowed )
		{
			this.inputAllowed = allowed;
		}


		void Start()
		{
			InputData = new PlaymatInputData();

			this.clickAndDrag = Finder.FindOrThrow<ClickAndDrag>();
		}


		void Update()
		{
			// The state is replaced before it is stepped, so a dropped or completed state is
			// replaced and its successor runs in the same frame.
			if( this.inputAllowed )
			{
				if (this.currentState == null || this.currentState.Completed)
				{
					this.currentState = new AwaitPress();
				}
			}

			if ( this.inputAllowed )
			{
				this.currentState.MoveNext();
			}
			else
			{
				// While input is blocked the state is discarded, so once input is allowed again
				// the machine always starts from a fresh AwaitPress.
				this.currentState = null;
			}
		}


		public void EnterNewState( InputState state )
		{
			this.currentState = state;
		}

		public void AwaitNextPress( bool clearDrag = true )
		{
			if( clearDrag )
			{
				this.clickAndDrag.DraggedCard = null;
				this.clickAndDrag.DragPress = null;
			}

			// An AwaitPress that is already waiting is kept, so it does not restart its wait for
			// current presses to end.
			if( !IsIdle )
			{
				this.currentState = null;
			}
		}

		public bool IsIdle { get { return this.currentState is AwaitPress; } }


		/// <summary>
		/// Calls are removed in builds without UNITY_EDITOR. Each call looks up the PlaymatInput
		/// again to read showLog.
		/// </summary>
		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		internal static void Log(object message)
		{
			PlaymatInput playmatInput;
			Finder.FindOrThrow<PlaymatInput>(out playmatInput);
			
			if( playmatInput.showLog )
			{
				Debug.Log( message );
			}
		}


	}
}
