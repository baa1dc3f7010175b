/*
 * Shows one chest slot from the event's reward list. ChestReward is a 1-based slot number, and the
 * image is visible only when the model's ChestRewards has at least that many entries. The sprite
 * is looked up by the state stored in that slot, using a map built once in start from sprite
 * names.
 */
using phoenix.enums;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.data.events.renderer
{
	[RequireComponent(typeof(Image))]
	public sealed class EnterEventsRewardRenderer : VersionedSubscriber<EnterEventsData>
	{
		public Sprite[] ChestSprites;
		public int ChestReward;
		Dictionary<ChestRewardStates,Sprite> ChestRewards = new Dictionary<ChestRewardStates,Sprite>();

		private Image image
		{
			get
			{ 
				return GetComponent<Image>();
			}
		}

		protected override void start()
		{
			populateChestSprites();
		}

		private void populateChestSprites()
		{
			foreach (var sprite in ChestSprites )
			{
				// Matching runs in this order, so a sprite whose name has several keywords maps
				// only to the first one it matches. Dictionary.Add throws if two sprites map to
				// the same state.
				if (sprite.name.Contains("Bronze"))
				{
					ChestRewards.Add(ChestRewardStates.Bronze, sprite);
				}
				else if (sprite.name.Contains("Silver"))
				{
					ChestRewards.Add(ChestRewardStates.Silver, sprite);
				}
				else if (sprite.name.Contains("Gold"))
				{
					ChestRewards.Add(ChestRewardStates.Gold, sprite);
				}
				else if (sprite.name.Contains("Diamond"))
				{
					ChestRewards.Add(ChestRewardStates.Diamond, sprite);
				}
				else if (sprite.name.Contains("Bonus"))
				{
					// One bonus sprite serves both the Forge and the Gauntlet states.
					ChestRewards.Add(ChestRewardStates.Forge, sprite);
					ChestRewards.Add(ChestRewardStates.Gauntlet, sprite);
				}
			}
		}

		protected override void dirtyUpdate()
		{
			// With ChestReward 2 and three entries, the slot is shown and uses entry index 1.
			var enabled = model.ChestRewards.Count >= ChestReward;

			if (enabled)
			{
				image.sprite = ChestRewards[model.ChestRewards[ChestReward-1]];
			}
			image.enabled = enabled;
		}

		protected override void onEnable()
		{
			base.onEnable();

			// Redraws as soon as the component is enabled with a model already bound, rather than
			// waiting for the next version change.
			if (model != null)
			{
				dirtyUpdate();
			}
		}

		protected override void onDisable()
		{
			image.enabled = false;
		}
	}
}
