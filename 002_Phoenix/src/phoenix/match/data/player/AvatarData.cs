/*
 * Wraps an entity's or archetype's attributes for showing an avatar. The constructors resolve four
 * attributes once and keep the IAttribute handles, so each property reads the value current at the
 * time of the call.
 */
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.localization;
using phoenix.attributes;

namespace phoenix.match.data.player
{
    /// An avatar's (or a campaign boss') name and power text, read from its attributes.
    public class AvatarData : VersionedDataComponent
    {
        private readonly IAttribute<LocalizableText> name;
        private readonly IAttribute<LocalizableText> gameText;
        private readonly IAttribute<string> image;
        private readonly IAttribute<bool?> premium;

        /// <summary>
        /// The archetype and composition constructors both end here, through
        /// ArchetypeComponent.Attributes.
        /// </summary>
        public AvatarData(IHasAttributes attributes)
        {
            name = attributes.GetAttribute<LocalizableText>(PhoenixAttributes.Name);
            gameText = attributes.GetAttribute<LocalizableText>(PhoenixAttributes.GameText);
            image = attributes.GetAttribute<string>(PhoenixAttributes.CardImage);
            premium = attributes.GetAttribute<bool?>(PhoenixAttributes.IsPremium);
        }

        public AvatarData(solnerex.core.archetypes.ArchetypeComponent archetype) : this(archetype.Attributes)
        {
        }

        /// An archetype's composition (a copy of an avatar card's).
        public AvatarData(DataComposition archetype) : this(archetype.GetOne<solnerex.core.archetypes.ArchetypeComponent>())
        {
        }

        public string AvatarName { get { return name.Value; } }

        public string AvatarGameText { get { return gameText.Value; } }

        public string AvatarImage { get { return image.Value; } }

        /// <summary>
        /// An unset premium flag counts as not premium.
        /// </summary>
        public bool AvatarIsPremium { get { return premium.Value ?? false; } }

        /// <summary>
        /// The sum changes whenever the base or any of the four attributes changes. For example,
        /// base 3 and name 2 with the others at 0 give 5, and a name change to version 3 gives 6.
        /// </summary>
        public override ulong Version { get { return base.Version + name.Version + gameText.Version + image.Version + premium.Version; } }
    }
}
