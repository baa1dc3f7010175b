using System;
using UnityEngine;
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.switchboard;
using phoenix.enums;
using phoenix.preferences;

namespace phoenix.events.data {
	public class BuyInData : VersionedDataComponent {
		/// <summary>
		/// Flags, so BuyInElement can list several modes; BuyInMode itself holds a single one.
		/// </summary>
		[Flags]
		public enum Mode {
			Campaign = (1 << 0),
			Gauntlet = (1 << 1),
			Draft = (1 << 2),
			Forge = (1 << 3),
			Ranked = (1 << 4),
			Casual = (1 << 5),
			Event = (1 << 6),
		}

		// PVPQueue queue types must always have a 1-1
		// correlation with what Mode type the buy-in is.
		public enum PVPQueue {
			Casual,
			Ranked,
		}

		/// <summary>
		/// Null means no buy-in is chosen, and GameMode then gives None.
		/// </summary>
		private Mode? mode;
		private PVPQueue? queue;


		public Mode? BuyInMode {
			get { return mode; }
			// Setting Casual or Ranked also goes through the Queue setter. That saves the choice
			// to prefs and may swap to the other queue if this one is closed.
			set {
				mode = value;
				// Map the GameMode selection to a valid queue option.
				if (mode.HasValue) {
					switch (mode.Value) {
						case Mode.Casual:
							Queue = PVPQueue.Casual;
							break;
						case Mode.Ranked:
							Queue = PVPQueue.Ranked;
							break;
					}
				}
				markDirty();
			}
		}

		public GameModes GameMode { get { return TranslateToGameMode(mode); } }

		public PVPQueue Queue {
			get {
				// The first read falls back to the saved pref and caches it in queue. If the
				// chosen queue is closed, the other one is returned. With both closed, the chosen
				// one is kept.
				PVPQueue pvpQueue = queue ?? ( queue = (PVPQueue) Prefs.Instance.ChosenPVPQueue.Get().Get()).Value;

				// With this earlier-out, and PVP queue implicitly and initially Casual, this logic here removes special chosen-queue bias with default Ranked switched *on*.
				if(!isPVPFeatureAvailable(PVPQueue.Casual) && !isPVPFeatureAvailable(PVPQueue.Ranked)) {
					Debug.LogError("TODO: BuyInData should account properly for the case of both PVP Queue modes being bulwarked!");
					return pvpQueue;
				}

				// With all following checks, we aim to switch to the peer queue before giving up.
				if (pvpQueue == PVPQueue.Casual && !isPVPFeatureAvailable(PVPQueue.Casual)) {
					pvpQueue = PVPQueue.Ranked;
				} else if (pvpQueue == PVPQueue.Ranked && !isPVPFeatureAvailable(PVPQueue.Ranked)) {
					pvpQueue = PVPQueue.Casual;
				}

				return pvpQueue;
			}
			set {
				queue = value;
				// Saved before the availability checks, so the pref keeps the requested queue even
				// when queue is swapped below.
				Prefs.Instance.ChosenPVPQueue.Set((int)value);

				// Update mode being sure to never clobber a PVPQueue selection
				if (queue == PVPQueue.Casual) {
					mode = Mode.Casual;
				} else if (queue == PVPQueue.Ranked) {
					mode = Mode.Ranked;
				}

				// With this earlier-out, and PVP queue implicitly and initially Casual, this logic here removes special chosen-queue bias with default Ranked switched *on*.
				if(!isPVPFeatureAvailable(PVPQueue.Casual) && !isPVPFeatureAvailable(PVPQueue.Ranked)) {
					Debug.LogError("TODO: BuyInData should account properly for the case of both PVP Queue modes being bulwarked!");
				}
				// With all following checks, we aim to switch to the peer queue before giving up.
				else if (queue == PVPQueue.Casual && !isPVPFeatureAvailable(PVPQueue.Casual)) {
					mode = Mode.Ranked;
					queue = PVPQueue.Ranked;
				} else if (queue == PVPQueue.Ranked && !isPVPFeatureAvailable(PVPQueue.Ranked)) {
					mode = Mode.Casual;
					queue = PVPQueue.Casual;
				}

				markDirty();
			}
		}

		/// <summary>
		/// Translates the buy-in selected to the appropriate <c>GameMode</c>.
		/// This method accounts for both the validity of the buy-in and in the case of PVP choices
		///  considers the present sPVP Queue split selection.
		/// </summary>
		/// <returns>The to game mode.</returns>
		/// <param name="mode">Mode.</param>
		public static GameModes TranslateToGameMode(Mode? mode) {
			if (mode == null) {
				return GameModes.None;
			}

			// Combined flag values match no case and throw NotSupportedException.
			switch (mode) {
				case Mode.Campaign:
					return GameModes.Campaign;
				case Mode.Gauntlet:
					return GameModes.Gauntlet;
				case Mode.Forge:
					return GameModes.Forge;
				case Mode.Draft:
					return GameModes.Draft;
				case Mode.Ranked:
					return GameModes.Ranked;
				case Mode.Casual:
					return GameModes.Casual;
				case Mode.Event:
					return GameModes.Event;
				default:
					throw new NotSupportedException("Cannot find a GameMode for BuyInMode " + mode);
			}
		}

		public override string ToString() {
			return string.Format("{0}({1})", base.ToString(), mode.HasValue ? mode.Value.ToString() : "null");
		}

		#region Private Methods
		/// <summary>
		/// Throws when no FeatureSwitchboard exists. Each queue maps to one feature switch name.
		/// </summary>
		private static bool isPVPFeatureAvailable(PVPQueue pvpQueue) {
			var featureSystem = Finder.FindOrThrow<FeatureSwitchboard>();

			string featureSwitchName = null;
			switch(pvpQueue) {
				case PVPQueue.Casual:
					featureSwitchName = "unrankedMatchfeature";
					break;
				case PVPQueue.Ranked:
					featureSwitchName = "rankedMatchfeature";
					break;
				default:
					throw new Exception("Unhandled PVP queue: " + pvpQueue);
			}

			var status = featureSystem.GetStatus(featureSwitchName);
			return status.Open;
		}
		#endregion
	}
}
