/*
 * Fills the avatar picker at Start. It walks the player's card counts and keeps archetypes known
 * locally whose card type is Avatar and that are free or owned. Each kept archetype is cloned with
 * an AvatarData component added, and the list is sorted by ProductSortOrder before going to the
 * ItemList. It then selects the account's current avatar, or else the first one, both in the
 * SubscriptionProvider's SelectedData and in the PlayerDataSelection of the named context, which
 * must already exist.
 */
using System.Collections.Generic;
using solnerex.core.account;
using UnityEngine;
using solnerex.core.layout.itemlist;
using solnerex.core;
using solnerex.core.collection;
using phoenix.data;
using solnerex.core.archetypes;
using phoenix.match.data.player;
using phoenix.attributes;
using phoenix.enums;
using solnerex.core.data;
using System.Linq;
using phoenix.command;
using phoenix.data.context;
using solnerex.core.data.composition;
using solnerex.core.attributes;

namespace phoenix.avatarChoice.behaviours
{
    [RequireComponent(typeof (SubscriptionProvider))]
    public class AvatarChoiceDataInit : MonoBehaviour
    {
        /// <summary>
        /// Must equal PresentAvatarChoice.ContextName, because that command creates the context
        /// object looked up below.
        /// </summary>
        private const string ContextName = "PresentAvatarChoiceContext";

        [SerializeField]
        private ItemList avatarItemList;

        private void Start()
        {
            var archetypes = Archetypes.Find();

            List<DataComposition> dataVariants = new List<DataComposition>();
            foreach (var archetypeCountKVP in Finder.FindOrThrow<Collection>().CardCounts)
            {
                // Skips collection entries whose ID is missing from the local archetype table.
                if (!archetypes.All.ContainsKey(archetypeCountKVP.Key))
                {
                    //protect against bad server data.
                    continue;
                }

                var archColAttr = (PhoenixArchetype)archetypes.All[archetypeCountKVP.Key];

                if (ownAvatar(archColAttr, archetypeCountKVP.Value.Total))
                {
                    IAttribute<CardTypes?> cardIDType = archColAttr.GetAttribute<CardTypes?>(PhoenixAttributes.CardType);
                    // Only cards whose type attribute is Avatar are listed.
                    if (cardIDType != null && cardIDType.Value == CardTypes.Avatar && cardIDType.Value != null)
                    {
                        var archColAttrClone = archColAttr.FullClone();
                        archColAttrClone.Add(new AvatarData(archColAttrClone));
                        dataVariants.Add(archColAttrClone);
                    }
                }
            }

            //sort the avatars by a preset value
            dataVariants = dataVariants.OrderBy(a => a.GetOne<ArchetypeComponent>().GetAttribute<int?>(PhoenixAttributes.ProductSortOrder).Value).ToList();


            // push list to the ItemList
            avatarItemList.SetData(dataVariants);

            //Setup current avatar and context
            var avatarSelection = new SelectedData(null);
            // The SelectedData is published before Selected is set. The assignments below change
            // the same object.
            GetComponent<SubscriptionProvider>().Data = new DataComposition(avatarSelection);
            var currAvatarIdAttr = Finder.FindOrThrow<AccountProvider>().Account.GetAttribute<ArchetypeID>(PhoenixAttributes.AvatarID);
            if (currAvatarIdAttr != null)
            {
                // Picks the variant whose archetype ID equals the account's avatar ID; it stays
                // null when that avatar is not in the list.
                avatarSelection.Selected = dataVariants.FirstOrDefault(a => a.GetOne<ArchetypeComponent>().ArchetypeID == currAvatarIdAttr.Value);
            }

            if (avatarSelection.Selected == null)
            {
                // Falls back to the first avatar in sort order; it stays null if no avatars were
                // found.
                avatarSelection.Selected = dataVariants.FirstOrDefault();
            }

            var playerDataSelection = ContextObjectUtil.GetContextObjectByComponent<PlayerDataSelection>(ContextName);
            // Seeds the context selection, so acknowledging without picking still gives
            // PresentAvatarChoice an avatar.
            playerDataSelection.SelectedData = avatarSelection.Selected;
        }

        /// <summary>
        /// Avatars without NeedToBuy count as available; those flagged NeedToBuy need at least one
        /// owned copy. For example, NeedToBuy true with count 0 gives false, and an unset NeedToBuy
        /// gives true.
        /// </summary>
        private bool ownAvatar(ArchetypeComponent archComponent, int ownedCount)
        {
            bool isAvailable = true;
            bool needToBuy = archComponent.GetAttribute<bool?>(PhoenixAttributes.NeedToBuy).Value ?? false;
            if (needToBuy)
            {
                isAvailable = ownedCount > 0;
            }

            return isAvailable;
        }
    }
}
