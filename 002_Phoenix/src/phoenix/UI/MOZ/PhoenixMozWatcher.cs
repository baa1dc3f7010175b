/*
 * Finds the card the player is pointing at or holding, for MOZ. With a Gamepad input module it
 * uses the selected object while the Moz button is down. Otherwise it uses the cursor's hit when
 * nothing is pressed, or the hit of a single press that is still down. The first transform that
 * qualifies becomes a PhoenixMozWatcherSource holding the data and its largest visible screen
 * rect. That source is kept and updated while the same data stays under input, and is replaced or
 * cleared otherwise.
 */
using System;
using UnityEngine;
using System.Collections;
using solnerex.core.ui.moz;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement.configData;
using solnerex.core.rendererManagement;
using System.Collections.Generic;
using solnerex.core.util;
using System.Linq;
using phoenix.renderer.configData;
using phoenix;
using solnerex.core.input.compositeModule.inputDetection;
using solnerex.core.input;
using solnerex.core.input.compositeModule;
using UnityEngine.EventSystems;

namespace phoenix.UI.MOZ{
	public sealed class PhoenixMozWatcher : RenderRequester
	{
		[SerializeField]
		string MozInputActionId = "Moz";

		PhoenixMozWatcherSource currentSource;
		public IMozSource CurrentMozSource
		{
			get
			{
				return currentSource;
			}
		}
		InputDetector inputDetector;
		InputManager input;
		protected override void start()
		{
			base.start ();
			inputDetector = EventSystem.current.GetComponent<InputDetector>();
			input = InputManager.Find();
		}
		private void OnDisable()
		{
			// Cleared so a stale source isn't reported after re-enabling, before updateCards runs
			// again.
			currentSource = null;
		}

		public override int Layer
		{
			get
			{
				return 512;
			}
		}

		protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
		{
			// no manual input? Stop and return
			SubscriptionProvider currentlyInteractingProvider = getCurrentlyInteractingProvider(cards);
			if( currentlyInteractingProvider == null)
			{
				currentSource = null;
				return;
			}

			// Same data keeps the source object and only refreshes its rect; different data
			// creates a new object, so a change of card always shows up as a different source.
			if( currentSource != null && currentSource.SourceData == currentlyInteractingProvider.Data)
			{
				currentSource.SetCurrentScreenRect(getScreenRectForSourceProvider(currentlyInteractingProvider));

			}
			else
			{
				currentSource = new PhoenixMozWatcherSource(
					currentlyInteractingProvider.Data, 
					getScreenRectForSourceProvider(currentlyInteractingProvider));

			}
		}
		SubscriptionProvider getCurrentlyInteractingProvider(IDictionary<DataComposition, VisibilityConfiguration> cards)
		{
			IList<Transform> interactingTransforms = null;

			// If there is no current EventSystem, or its module type isn't "Gamepad", pointer
			// input from InputManager is used instead.
			if( EventSystem.current != null && 
				EventSystem.current.currentInputModule.GetModuleType() == "Gamepad")
			{
				if( EventSystem.current.currentSelectedGameObject != null)
				{
					if( inputDetector.ButtonIsDown(MozInputActionId))
					{
						interactingTransforms = EventSystem.current.currentSelectedGameObject.transform.Only().ToList();
					}
				}
			}
			else
			{
				var presses = input.Presses;
				// With no presses the hovering cursor counts; with exactly one press still down,
				// that press's hit counts; with two or more presses neither branch applies and
				// null is returned.
				if( presses.Count == 0 && input.Cursor != null && input.Cursor.Value.Hit != null)
				{
					interactingTransforms = input.Cursor.Value.Hit.Value.Transforms;
				}
				if( presses.Count == 1)
				{
					Press p = input.Presses[0];
					if( p.Up == null && p.Current.Hit != null)
					{
						interactingTransforms = p.Current.Hit.Value.Transforms;
					}
				}
			}

			if( interactingTransforms == null)
				return null;

			// Transforms are scanned in list order and the first qualifying one wins; null or
			// destroyed entries are skipped.
			foreach (Transform transform in interactingTransforms)
			{
				if( transform == null)
					continue;
				SubscriptionProvider subProvider = transform.GetComponent<SubscriptionProvider>();
				// A transform qualifies only with an active provider that has data and MonoBounds,
				// an entry in cards, and a MOZConfig whose Type isn't None.
				if( subProvider != null && subProvider.Data != null && subProvider.isActiveAndEnabled && subProvider.GetComponent<MonoBounds>() != null)
				{
					// sanity: does it have a config?
					if( !cards.ContainsKey(subProvider.Data) )
						continue;
					VisibilityConfiguration visConfig = cards[subProvider.Data];

					// sanity: does it have a MOZ config?
					MOZConfig mozConfig = visConfig.GetOne<MOZConfig>() ;
					if( mozConfig == null)
						continue;
					if( mozConfig.Type == MOZType.None)
						continue;

					return subProvider;
				}
			}

			return null;
		}

		static ScreenRect getScreenRectForSourceProvider(SubscriptionProvider sourceProvider)
		{
			var monoBounds = sourceProvider.GetComponent<MonoBounds>();
			// MonoBounds is always present here, because only providers that have it are returned.
			return RayUtil.GetLargestVisibleScreenRect(monoBounds);
		}

		/// <summary>
		/// The data is fixed at construction; only the screen rect is updated as the card moves.
		/// </summary>
		public class PhoenixMozWatcherSource : IMozSource
		{
			readonly DataComposition sourceData;
			ScreenRect rect;
			public PhoenixMozWatcherSource(DataComposition sourceData, ScreenRect rect)
			{
				this.sourceData = sourceData;
				this.rect = rect;
			}
			public void SetCurrentScreenRect(ScreenRect rect)
			{
				this.rect = rect;
			}
			public ScreenRect GetCurrentScreenRect()
			{
				return rect;
			}

			public DataComposition SourceData {
				get {
					return sourceData;
				}
			}
		}
	}
}
