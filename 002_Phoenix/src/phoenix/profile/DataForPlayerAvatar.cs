/*
 * At Start, publishes the current account's avatar to the SubscriptionProvider as a composition
 * holding AvatarData and a BasicImage of that avatar's image.
 */
using solnerex.core;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.data;
using solnerex.core.data.composition;
using phoenix.attributes;
using phoenix.data;
using phoenix.data.basic;
using phoenix.data.context;
using phoenix.match.data.player;
using UnityEngine;

namespace phoenix.profile
{
    public sealed class DataForPlayerAvatar : DataForSubscriptionProvider
    {
        /// <summary>
        /// A fixed archetype ID used when the account's avatar attribute has no value.
        /// </summary>
        readonly ArchetypeID defaultAvatarArchID = new ArchetypeID("8bddfbb0-8718-4dc2-a0fe-e458d3befd2d");

        private void Start()
        {
            var account = Finder.FindOrThrow<AccountProvider>();
            var activeAvatarId = account.Account.GetAttribute<ArchetypeID>(PhoenixAttributes.AvatarID);

            // Falls back only when the attribute exists but holds null; the attribute itself must
            // be present.
            ArchetypeID avatar = activeAvatarId.Value ?? defaultAvatarArchID;

            // The chosen ID is looked up without a ContainsKey check, unlike AvatarChoiceDataInit.
            var userAvatarData = new AvatarData(Archetypes.Find().All[avatar]);
            var avatarComposition = new DataComposition(new DataComponent[0]);
            avatarComposition.Add(userAvatarData);
            avatarComposition.Add(new BasicImage(userAvatarData.AvatarImage));
            SubscriptionProvider.Data = avatarComposition;
        }
    }
}
