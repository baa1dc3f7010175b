/*
 * Raises a serialized UnityEvent with the current game mode on every GameModeData version change.
 * The nested Serializable subclass lets Unity serialize the generic event so it can be wired in
 * the inspector.
 */
using System;
using phoenix.data;
using UnityEngine;
using phoenix.enums;
using UnityEngine.Events;

namespace phoenix.events
{
	public class TriggerEventFromGameModeChanged : VersionedSubscriber<GameModeData>
	{
		public TriggerEventFromGameModeChanged ()
		{
		}

		[SerializeField]
		private	GameModeChangeEvent onGameModeChanged;

		protected override void dirtyUpdate ()
		{
			onGameModeChanged.Invoke (Model.Mode);
		}

		[Serializable]
		public class GameModeChangeEvent : UnityEvent<GameModes>
		{
		}
	}
}
