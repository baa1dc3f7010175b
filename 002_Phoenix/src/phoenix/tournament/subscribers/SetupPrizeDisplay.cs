/*
 * Fills a fixed set of reward slots for one tournament prize. In start it builds sprite lookups
 * from the serialized arrays: by archetype ID, by currency, and by rarity for premium and
 * non-premium bins. On each model change it hides every slot and resolves a sprite for each
 * reward. Rewards that share a sprite name are merged by summing their amounts. The merged entries
 * then fill the slots in order with a formatted count, the sprite and the reward definition. The
 * lookups are only filled in start, so a model change handled before start finds them empty and
 * skips every reward with an error.
 */
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.products;
using phoenix.attributes;
using phoenix.commerce;
using phoenix.data;
using phoenix.data.basic;
using phoenix.data.rewards;
using phoenix.data.rewards.components;
using phoenix.enums;
using phoenix.tournament.data;
using UnityEngine;

namespace phoenix.tournament.subscribers
{
    public class SetupPrizeDisplay : Subscriber<TournamentPrizeData>
    {
        [SerializeField] private SubscriptionProvider[] rewardSlotProviders;

        [SerializeField] private ArchetypeRewardSprite[] archetypeRewardSprites;
        [SerializeField] private CurrencyRewardSprite[] currencyRewardSprites;
        [SerializeField] private BinRewardSprite[] binRewardSprites;
        

        private Archetypes archetypes;
        private Dictionary<string, Sprite> archetypeSpriteLookup = new Dictionary<string, Sprite>();
        private Dictionary<CurrencyTypes, Sprite> currencyRewardSpriteLookup = new Dictionary<CurrencyTypes, Sprite>();
        /// <summary>
        /// Keyed by sprite name, so different rewards that resolve to the same sprite share one
        /// slot, which keeps the first reward's definition.
        /// </summary>
        private Dictionary<string, TournamentPrizeRewardDisplay> spriteNameToRewardDisplay = new Dictionary<string, TournamentPrizeRewardDisplay>();
        private Dictionary<Rarities, Sprite> nonPremiumBinRewardLookup = new Dictionary<Rarities, Sprite>();
        private Dictionary<Rarities, Sprite> premiumBinRewardLookup = new Dictionary<Rarities, Sprite>();

        protected override void start()
        {
            base.start();

            createRewardLookup();
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so a repeated archetype ID, currency, or
        /// rarity within the same premium flag in the inspector arrays stops the build at that
        /// entry.
        /// </summary>
        private void createRewardLookup()
        {
            foreach(var archetype in archetypeRewardSprites)
            {
                archetypeSpriteLookup.Add(archetype.ArchetypeID, archetype.Sprite);
            }

            foreach(var currency in currencyRewardSprites)
            {
                currencyRewardSpriteLookup.Add(currency.CurrencyType, currency.Sprite);
            }

            foreach(var bin in binRewardSprites)
            {
                if(bin.IsPremium)
                {
                    premiumBinRewardLookup.Add(bin.Rarity, bin.Sprite);
                }
                else
                {
                    nonPremiumBinRewardLookup.Add(bin.Rarity, bin.Sprite);
                }
            }
        }

        protected override void modelChanged()
        {
            base.modelChanged();

            // Fetched on each change and needed by getRewardArchetypeComponent; throws if absent.
            archetypes = Finder.FindOrThrow<Archetypes>();
            spriteNameToRewardDisplay.Clear();

            // Hiding all slots first keeps slots from a previous prize with more entries from
            // staying visible.
            foreach (SubscriptionProvider provider in rewardSlotProviders)
            {
                provider.gameObject.SetActive(false);
            }
            for (int i = 0; i < model.Prize.Rewards.Length; i++)
            {
                RewardDefinition reward = model.Prize.Rewards[i];
                Sprite rewardSprite = getRewardSprite(reward);

                // A reward without a sprite gets no slot and adds to no total.
                if(rewardSprite == null)
                {
                    Debug.LogErrorFormat("Reward sprite is null for reward with type {0} and amount {1} and flavor {2}", reward.RewardType, reward.RewardAmount, reward.Flavor);
                    continue;
                }

                var spriteName = rewardSprite.name;
                //If we've already created an entry for a reward of this type, increment it and continue
                if(spriteNameToRewardDisplay.ContainsKey(spriteName))
                {
                    // E.g. rewards of 100 and 50 that resolve to the same sprite give one slot
                    // showing 150.
                    spriteNameToRewardDisplay[spriteName].RewardAmount += reward.RewardAmount;
                    continue;
                }

                var prizeDisplay = new TournamentPrizeRewardDisplay(reward, rewardSprite, reward.RewardAmount);
                spriteNameToRewardDisplay.Add(prizeDisplay.SpriteName, prizeDisplay);
            }

            int currentIndex = 0;
            // The number of distinct sprites must not exceed rewardSlotProviders.Length, or the
            // index below goes out of range.
            foreach(var rewardKvp in spriteNameToRewardDisplay)
            {
                TournamentPrizeRewardDisplay rewardDisplay = rewardKvp.Value;
                SubscriptionProvider provider = rewardSlotProviders[currentIndex];
                // "N0" formats a whole number with the current culture's group separator, e.g.
                // 1500 becomes "1,500" under an English culture.
                string rewardsTextString = L.LT("rewards.count.label", rewardDisplay.RewardAmount.ToString("N0", TextLocalization.CurrentCultureInfo));

                provider.Data = new DataComposition(
                    new BasicDescription(rewardsTextString), 
                    new BasicSprite(rewardDisplay.RewardSprite),
                    new SingleRewardData(rewardDisplay.RewardDefinition)
                    );
                
                provider.gameObject.SetActive(true);
                ++currentIndex;
            }
        }

        private Sprite getRewardSprite(RewardDefinition reward)
        {
            Sprite returnSprite = null;
            ArchetypeComponent archetypeInfo = getRewardArchetypeComponent(reward);
            
            if(archetypeInfo != null)
            {
                //If the archetype is a card 
                if(CardUtil.IsCard(archetypeInfo))
                {
                    // A card with no rarity logs an error and keeps a null sprite, so the caller
                    // skips it.
                    Rarities? cardRarity = archetypeInfo.GetAttribute<Rarities?>(PhoenixAttributes.Rarity).Value;
                    if(cardRarity != null)
                    {
                        bool? isCardPremium = archetypeInfo.GetAttribute<bool?>(PhoenixAttributes.IsPremium).Value;
                        // Premium only when the attribute is explicitly true; null or false uses
                        // the non-premium table.
                        if(isCardPremium != null && isCardPremium == true)
                        {
                            premiumBinRewardLookup.TryGetValue(cardRarity.Value, out returnSprite);
                        }
                        else
                        {
                            nonPremiumBinRewardLookup.TryGetValue(cardRarity.Value, out returnSprite);
                        }
                    }
                    else
                    {
                        Debug.LogError("Couldn't find sprite for rarity because it was null!");
                    }
                }
                else
                {
                    // The ID is turned into a string to match the keys that createRewardLookup
                    // built from ArchetypeRewardSprite.ArchetypeID.
                    archetypeSpriteLookup.TryGetValue(archetypeInfo.ArchetypeID.ToString(), out returnSprite);

                    if(returnSprite == null)
                    {
                        Debug.LogErrorFormat("Couldn't find a reward sprite related to the archetype reward with archetype ID: {0}", archetypeInfo.ArchetypeID);
                    }
                }                
            }
            //Hopefully if there's no archetype info, it's another type of reward and has hardcoded itself to have a Sprite
            else
            {
                // A reward with no archetype that is neither a bin nor a currency reward keeps a
                // null sprite.
                if(reward is BinReward)
                {
                    BinReward binReward = reward as BinReward;

                    // ForcedPremium picks the table here, in place of the archetype's IsPremium
                    // attribute used for cards.
                    if(binReward.ForcedPremium)
                    {
                        premiumBinRewardLookup.TryGetValue(binReward.Rarity, out returnSprite);
                    }
                    else
                    {
                        nonPremiumBinRewardLookup.TryGetValue(binReward.Rarity, out returnSprite);
                    }
                }
                else if(reward is PhoenixCurrencyReward)
                {
                    PhoenixCurrencyReward currencyReward = reward as PhoenixCurrencyReward;

                    currencyRewardSpriteLookup.TryGetValue(currencyReward.rewardCurrency, out returnSprite);
                }
            }
            
            return returnSprite;
        }

        /// <summary>
        /// Only ArchetypeReward and PhoenixChestReward map to an archetype, using the first ID of
        /// their list, which therefore must not be empty. Other reward types, or an ID missing from
        /// archetypes.All, give null.
        /// </summary>
        private ArchetypeComponent getRewardArchetypeComponent(RewardDefinition reward)
        {
            ArchetypeComponent returnComponent = null;

            if(reward is ArchetypeReward)
            {
                var archReward = reward as ArchetypeReward;
                archetypes.All.TryGetValue(archReward.Rewards[0], out returnComponent);
            }
            else if( reward is PhoenixChestReward)
            {
                var chestReward = reward as PhoenixChestReward;
                archetypes.All.TryGetValue(chestReward.ArchIDs[0], out returnComponent);
            }

            return returnComponent;
        }
    }
}
