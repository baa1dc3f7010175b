/*
 * Plays a pick effect on a card chosen by archetype. Pick is a coroutine: it increments a
 * running-effect counter and looks up the card's visibility configuration in the layer 16 render
 * snapshot. It then spawns the effect at that card's transform and waits delayAfterSecs before
 * decrementing the counter. If the card is not in the snapshot, the counter is decremented at
 * once. Update hides the watcher object while the counter is above zero and shows it again at
 * zero.
 */
using phoenix.animation.effects;
using phoenix.UI.MOZ;
using solnerex.core;
using solnerex.core.archetypes;
using System.Collections;
using solnerex.core.rendererManagement;
using System.Linq;
using phoenix.renderer.configData;
using System.Collections.Generic;
using solnerex.core.rendererManagement.configData;
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.cards
{
	internal class ArchetypeSelectEffect : MonoBehaviour
	{
		#pragma warning disable 0649
		[SerializeField]
		private DestroyAfter selectEffect;

		[SerializeField]
		private PhoenixMozWatcher watcher;
		private Archetypes archetypes;
		private RendererManager manager;
		#pragma warning restore 0649

		private int effectCount = 0;

		[SerializeField]
		private float delayAfterSecs = 0.3f;

		private void Start()
		{
			Finder.FindOrThrow(out archetypes);
			manager = Finder.FindOrThrow<RendererManager>();
		}

		private void Update()
		{
			bool shouldShow = effectCount > 0;
			// The watcher is toggled only when its active state disagrees with the wanted one, so
			// SetActive is not called every frame.
			if (watcher.gameObject.activeSelf == shouldShow)
			{
				watcher.gameObject.SetActive(!shouldShow);
			}
		}

		public IEnumerator Pick(ArchetypeID card)
		{
			effectCount += 1;

			var selected = archetypes.All[card];
			var snapshot = manager.GetCards(16);
			VisibilityConfiguration config = snapshot.FirstOrDefault(x => x.Key.Has<ArchetypeComponent>() && (ArchetypeID)x.Key.GetOne<ArchetypeComponent>().ArchetypeID == card).Value;
			if (config != null)
			{
				var effectInstance = Instantiate(selectEffect);
				config.Transform.ApplyToTransform(effectInstance.transform);

				var waitSeconds = delayAfterSecs;

				yield return new WaitForSeconds(waitSeconds);
			}

			effectCount -= 1;
		}
	}
}
