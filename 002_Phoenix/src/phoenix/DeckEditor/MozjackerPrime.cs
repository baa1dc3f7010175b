/*
 * On a long press, shows the card under the first active press in a zoomed view. This happens only
 * on mobile or on a device whose model name contains surface pro, and only while unowned cards are
 * shown. The listener is active between onEnable and onDisable.
 */
using System.Linq;
using solnerex.core;
using solnerex.core.input;
using solnerex.core.input.click;
using solnerex.core.archetypes;
using solnerex.core.events;
using phoenix.CardView;
using phoenix.data;
using phoenix.deckEditor;
using phoenix.platform;
using UnityEngine;

namespace phoenix.DeckEditor
{
	class MozjackerPrime : Subscriber<global::deckeditor.data.OwnershipData>
	{
		private InputManager input;
		private bool isValidPlatform;
		
		protected override void start()
		{
			base.start();
			
			input = InputManager.Find();
			isValidPlatform = PhoenixPlatformUtil.CurrentPlatformIsMobile ||
			                  SystemInfo.deviceModel.ToLower().Contains("surface pro");
		}
		
		protected override void onEnable()
		{
			base.onEnable();

			transform.AddListener<LongPressStartedEvent>(onPress);
		}

		protected override void onDisable()
		{
			base.onDisable();
			
			transform.RemoveListener<LongPressStartedEvent>(onPress);
		}

		private void onPress(LongPressStartedEvent startedEvent)
		{
			if (!isValidPlatform)
			{
				return;
			}

			if (!model.DoShowUnowned)
			{
				return;
			}
			
			// Assumes at least one press is active; First throws on an empty sequence.
			var inputSample = input.Presses.First().Current;
			var inputHit = inputSample.Hit;
			if (inputHit != null)
			{
				var subProvider = inputHit.Value.Transforms[0].GetComponent<SubscriptionProvider>();
				if (subProvider != null)
				{
					ArchetypeComponent component;
					ArchetypeStack stack;
					// The hit object may carry the card itself or a stack; the stack's archetype
					// is used only when no direct component is found.
					if (!subProvider.Data.TryGetOne<ArchetypeComponent>(out component) &&
					    subProvider.Data.TryGetOne(out stack))
					{
						component = stack.Archetype;
					}

					if (component != null)
					{
						DeckEditScene scene;
						// Prefers the deck edit scene's zoom view and falls back to the collection
						// mouse handler, which throws if neither exists.
						if (Finder.TryFind(out scene))
						{
							scene.ZoomedCard.SetCard(component);
						}
						else
						{
							var mouseHandler = Finder.FindOrThrow<CollectionMouseHandler>();
							mouseHandler.ZoomController.SetCard(component);
						}
					}
				}
			}
		}
	}
}
