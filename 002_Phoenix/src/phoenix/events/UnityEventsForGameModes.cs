/*
 * Each time the subscribed GameModeData changes, invokes the inspector-set event whose GameMode
 * matches the model's mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using phoenix.data;
using phoenix.enums;
using UnityEngine;
using UnityEngine.Events;

namespace phoenix.events
{
	public class UnityEventsForGameModes : Subscriber<GameModeData>
	{
		[SerializeField]
		private List<ModeToEvent> eventsByMode;

		protected override void modelChanged()
		{
			base.modelChanged();
			fireEvents();

		}

		private void fireEvents()
		{
			// SingleOrDefault throws if two entries share the same mode; with no matching entry,
			// nothing fires.
			var modeEvent = eventsByMode.SingleOrDefault(ebm => ebm.GameMode == model.Mode);
			if (modeEvent != null)
			{
				modeEvent.Event.Invoke();
			}

		}

		[Serializable]
		public class ModeToEvent
		{
			public GameModes GameMode = GameModes.None;
			public UnityEvent Event;
		}

	}
}
