/*
 * Tracks cards being predict-played, mapping each entity to its PositionalInfo, and as a
 * RenderRequester on layer 32 drives their rendering. SendToPurgatory registers an entity, and
 * Dictionary.Add throws on a duplicate. updateCards moves each tracked card by its decaying
 * velocity and forces its configuration hidden and detailed. GrantClemency marks an entry
 * predicted, and RemoveFromPurgatory or JudgmentDay drops entries. When the serialized flag is
 * set, Update removes entries still unpredicted TimeoutPrediction seconds after their
 * PredictionTime.
 */
using System.Collections.Generic;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.match.prediction;
using phoenix.renderer.configData;
using UnityEngine;
using solnerex.core.input;
using solnerex.core.input.compositeModule;

namespace phoenix.match.clickanddrag
{
	/// <summary>
	/// When a Card is a Play being predicted, an instance of this class responds to the
	/// card's Cast event and takes control of the card's image, displaying it as a temporary
	/// card projected from the user's hand to the location on the battlefield. 
	/// </summary>
	public sealed class PlayPurgatory : RenderRequester
	{
		[Tooltip("Should we log a warning and remove predicted plays if we timeout?")]
		[SerializeField] bool logAndRemoveTimedOutPredictions;
		
		public override int Layer
		{
			get { return 32; }
		}

		const string GAMEPAD_INPUT_NAME = "Gamepad";
		public float VelocityDecay = 2.5f;
		public float TimeoutPrediction = 7.5f;

		readonly Dictionary<EntityComponent, PositionalInfo> sinners = new Dictionary<EntityComponent, PositionalInfo>();
		/// <summary>
		/// Scratch list reused by Update so entries are removed after enumeration, since removing
		/// from sinners inside the foreach would invalidate its enumerator.
		/// </summary>
		readonly List<EntityComponent> timedOut = new List<EntityComponent>();

		public void Update()
		{
			if (logAndRemoveTimedOutPredictions)
			{
				timedOut.Clear();
				foreach (KeyValuePair<EntityComponent,PositionalInfo> sinner in sinners)
				{
					// only check for timeout on the non-predicted cards 
					if (sinner.Value.Predicted == false &&
						Time.time > sinner.Value.PredictionTime + TimeoutPrediction)
					{
						timedOut.Add(sinner.Key);
					}
				}

				foreach (EntityComponent entity in timedOut)
				{
					Debug.LogWarning("Timed out predict-played entity.");
					RemoveFromPurgatory(entity, true);
				}
			}
		}
		
		public bool HasSinned(EntityComponent entity)
		{
			return sinners.ContainsKey(entity);
		}

		public void SendToPurgatory(EntityComponent entity, PositionalInfo positionalInfo)
		{
			sinners.Add(entity, positionalInfo);
		}

		public PredictPlayCommand PlaceInPurgatory(EntityComponent entity, Vector3 velocity)
		{
			// Throws if the current EventSystem lacks a CurrentInputModuleType; gamepad mode is
			// true only when its type string equals GAMEPAD_INPUT_NAME.
			bool gamepadMode = GameObjectUtil
					.GetComponentOrThrow<CurrentInputModuleType>(UnityEngine.EventSystems.EventSystem.current)
					.CurrentType == GAMEPAD_INPUT_NAME;

			return new PredictPlayCommand(entity, velocity, gamepadMode, gameObject);
		}

		public void RemoveFromPurgatory(EntityComponent entity, bool supressResolutionEffect)
		{
			PositionalInfo info;
			// Cleanup runs only when the resolution effect is suppressed; removing an untracked
			// entity does nothing.
			if (supressResolutionEffect && sinners.TryGetValue(entity, out info))
			{
				info.Cleanup();
			}

			sinners.Remove(entity);
		}

		public void JudgmentDay()
		{
			sinners.Clear();
		}
		
		protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
		{
			foreach (KeyValuePair<EntityComponent, PositionalInfo> sinner in sinners)
			{
				sinner.Value.Position.position += sinner.Value.Velocity * Time.deltaTime;
				// Decay is linear per frame: with VelocityDecay 2.5 at 60 fps, velocity scales by
				// 1 - 2.5/60, about 0.958, each frame.
				sinner.Value.Velocity *= 1 - VelocityDecay* Time.deltaTime;				
				
				// The indexer throws if a tracked entity is absent from cards, and the cast
				// expects a PhoenixConfiguration.
				PhoenixConfiguration config = (PhoenixConfiguration) cards[sinner.Key];

				config.Transform = sinner.Value.Position;
				config.Show = false;
				config.Mode = DisplayMode.Detailed;
				config.MOZConfig.Type = MOZType.None;
			}
		}

		/// <summary>
		/// Throws KeyNotFoundException when the entity is not tracked.
		/// </summary>
		internal RenderAnimator GetEffect(EntityComponent entity) { return sinners[entity].Effect; }
		
		internal void GrantClemency(EntityComponent entity)
		{
			PositionalInfo info;
			if (sinners.TryGetValue(entity, out info))
			{
				info.Predicted = true;
			}
		}
	}
}
