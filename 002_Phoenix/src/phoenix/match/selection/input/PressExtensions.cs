/*
 * Adds extension methods on Press that the input states use to tell a tap from a long press or a
 * drag, using the tuning values on the scene's PlaymatInput.
 */
using System;
using solnerex.core;
using solnerex.core.input;
using UnityEngine;


namespace phoenix.match.selection.input
{
	internal static class PressExtensions
	{
		/// <summary>
		/// Static cache, filled on first use.
		/// </summary>
		static PlaymatInput _playmatInput = null;
		private static PlaymatInput playmatInput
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


		internal static bool PressHasTimedOut( this Press press )
		{
			// Uses unscaled time, so Time.timeScale has no effect. For example, a press down at
			// 10.0 with the time now 10.35 and a timeout of 0.3 has timed out.
			return (Time.unscaledTime - press.Down.UnscaledTime) > playmatInput.LongPressTimeout;
		}


		internal static bool PressHasBecomeDrag( this Press press, float clickSlop, bool ignoreHorizontalDragMovement = false )
		{
			// The comparison is strict. With a slop of 48, a move of (30, 40) is a drag by
			// distance (50), but not when horizontal movement is ignored (40).
			bool hasBecomeDrag = ignoreHorizontalDragMovement
				? Math.Abs(press.Current.Position.y - press.Down.Position.y) > clickSlop
				: (press.Current.Position - press.Down.Position).magnitude > clickSlop;

			return hasBecomeDrag;
		}
	}
}
