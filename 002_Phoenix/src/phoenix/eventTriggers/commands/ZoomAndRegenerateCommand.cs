/*
 * Tutorial step that zooms a match card into view, runs the zoom tutorial on it and returns it to
 * the field. The entity is resolved from the match data when the command is built. During
 * execution, an objectless render requester on layer 96 sets that card's MOZ type to None, and the
 * card's status list is emptied before the zoom. Zoom and unzoom each start an effect prefab from
 * the current layer 96 card snapshot and wait until that effect is gone or inactive. The card is
 * handed over through a SingleCardArea on the tutorial target.
 */
using System;
using phoenix.match.prefabs;
using solnerex.core.animation;
using System.Collections;
using solnerex.core.data.composition;
using System.Collections.Generic;
using phoenix.match.area;
using phoenix.match.layout;
using solnerex.core.rendererManagement.configData;
using phoenix.attributes;
using solnerex.core.attributes;
using solnerex.core.match;
using phoenix.renderer.configData;
using solnerex.core.eventTriggers.clientActions;
using phoenix.data;
using solnerex.core;
using solnerex.core.rendererManagement;
using UnityEngine;
using phoenix.eventTriggers.clientActions;
using solnerex.core.commands;
using phoenix.UI.MOZ;
using phoenix.enums;

namespace phoenix.eventTriggers.commands
{
	public class ZoomAndRegenerateCommand : Command
	{
		private EntityID entityID;
		private EntityComponent entity;
		private SingleCardArea singleCardArea;


		public ZoomAndRegenerateCommand(ZoomAndRegenerate msg) : base()
		{
			entityID = msg.EntityID;
			entity = Finder.FindOrThrow<AnimationMatchData>().Entities.All[msg.EntityID];
		}

		protected override IEnumerator execute()
		{
			var tutorialZoom = Finder.FindOrThrow<TutorialZoom>();
			// Disposed only after the unzoom finishes, so the override covers the whole sequence.
			var preventMoz = new ObjectlessRenderRequester(updateCards, 96);
			
			FakeUnexhaust();

			// The order matters because UnzoomCard reads the SingleCardArea that ZoomCard sets up.
			yield return ZoomCard(tutorialZoom.targetPosition.gameObject);
			yield return tutorialZoom.ShowZoomTutorial(entity);
			yield return UnzoomCard();
			
			preventMoz.Dispose();
		}

		private IEnumerator ZoomCard(GameObject targetObject)
		{
			var kabbage = new PrefabContext(new string[]{"ToZoom","FromPlayer1Field"}).GetEffectInstance();
			var startPointAnimationSnapshot = Finder.FindOrThrow<RendererManager>().GetCards(96);
			var firstChildAsAListBecauseKabbageTakesLists = new List<DataComposition>(){entity.Composition};

			// The snapshot gives the animation its start point, and the list holds only this
			// entity's card.
			kabbage.Initialize(startPointAnimationSnapshot, firstChildAsAListBecauseKabbageTakesLists);

			singleCardArea = targetObject.GetComponent<SingleCardArea>();
			// An area that already exists on the target is reused, with an error logged, and its
			// card is replaced below.
			if (singleCardArea == null)
			{
				singleCardArea = targetObject.AddComponent<SingleCardArea>();
			}
			else
			{
				Debug.LogError("Running Multiple Zoom and Regenerate Commands, Second EntityID: " + entityID);
			}

			singleCardArea.Card = entity;

			if (kabbage.GetComponent<Animator>().HasProperty(Animator.StringToHash("Ready")))
			{
				kabbage.GetComponent<Animator>().SetBool("Ready", true);
			}
			
			// Unity's null check on kabbage also ends the wait once the effect object is
			// destroyed.
			while (kabbage && kabbage.isActiveAndEnabled)
			{
				yield return null;
			}
		}

		private IEnumerator UnzoomCard()
		{

			var kabbage = new PrefabContext(new string[]{"FromZoom","ToPlayer1Field"}).GetEffectInstance();
			// The card and the snapshot are read before the area is destroyed and the field is
			// cleared.
			var snappedCard = singleCardArea.Card;
			var startPointAnimationSnapshot = Finder.FindOrThrow<RendererManager>().GetCards(96);

			GameObject.Destroy(singleCardArea);
			singleCardArea = null;
			
			var snappedCardAsAListBecauseKabbageTakesLists = new List<DataComposition>(){snappedCard};
			kabbage.Initialize(startPointAnimationSnapshot, snappedCardAsAListBecauseKabbageTakesLists);

			while (kabbage && kabbage.isActiveAndEnabled)
			{
				yield return null;
			}
		}

		private void FakeUnexhaust()
		{
			if (entity != null)
			{
				var noStatuses = new Statuses[0];
				// Empty arrays for every value clear all statuses on the entity.
				var health = new ReadOnlyAttribute<Statuses[]>(PhoenixAttributes.StatusList.Key, noStatuses, noStatuses, noStatuses);
				entity.ModifyAttribute(health);
			}
			else
			{
				Debug.LogError("Tried to FakeRegenerate Health without an EntityID");
			}
		}

		private void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards, ObjectlessRenderRequester requester)
		{
			VisibilityConfiguration config;
			if (cards.TryGetValue(entity.Composition, out config))
			{
				var phoenixConfig = config as PhoenixConfiguration;
				if (phoenixConfig != null)
				{
					// Only a PhoenixConfiguration carries MOZConfig; other configurations, or a
					// card missing from the table, are left as they are.
					phoenixConfig.MOZConfig.Type = MOZType.None;
				}
			}
		}
	}
}
