/*
 * Shows an icon for the current tip. In start it builds a name-to-sprite lookup from the inspector
 * list. Whenever the component is enabled, or the subscribed TipData changes while it is active, a
 * coroutine waits until both the lookup and the model exist. It then picks the sprite named by the
 * tip event's prefabName predicate. When that name is null or not in the lookup, it uses the
 * default sprite.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.tips.data;
using UnityEngine;
using UnityEngine.UI;


namespace phoenix.tips
{
	public class DisplayCurrentTipDialogIcon : Subscriber<TipData>
	{
		[SerializeField] private Sprite        defaultTipSprite;
		[SerializeField] private TipIcon[]     namedTipIcons;
		[SerializeField] private Image         tipImage;

		private ReadOnlyDictionary<string, Sprite> tipIconLookup;

		protected override void start()
		{
			base.start();
			createTipIconLookup();
		}

		private void createTipIconLookup()
		{
			var lookup = new Dictionary<string, Sprite>();
			foreach (var tipIcon in namedTipIcons)
			{
				// Dictionary.Add throws on a repeated key, so each TipIcon name must be unique.
				lookup.Add(tipIcon.Name, tipIcon.Sprite);
			}
			tipIconLookup = new ReadOnlyDictionary<string, Sprite>(lookup);
		}

		protected override void onEnable()
		{
			StartCoroutine(waitForLookupThenSetSprite());
		}

		protected override void modelChanged()
		{
			base.modelChanged();
			if(isActiveAndEnabled == true)
			{
				StartCoroutine(waitForLookupThenSetSprite());
			}
		}

		private IEnumerator waitForLookupThenSetSprite()
		{
			// onEnable can run before start has built the lookup, or before a model arrives, so
			// the sprite is chosen only once both are set.
			while(tipIconLookup == null || model == null)
			{
				yield return null;
			}
			setSprite();
		}

		private void setSprite()
		{
			Sprite sprite = null;
			var spriteName = model.TipEvent.Predicates.prefabName;
			if(spriteName != null && tipIconLookup.TryGetValue(spriteName, out sprite))
			{
				tipImage.sprite = sprite;
				return;
			}

			tipImage.sprite = defaultTipSprite;
		}
	}
}
