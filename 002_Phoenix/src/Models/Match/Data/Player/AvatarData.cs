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

        public AvatarData(ReadOnlyAttributes attributes)
        {
            name = attributes.GetAttribute<LocalizableText>(PhoenixAttributes.Name);
            gameText = attributes.GetAttribute<LocalizableText>(PhoenixAttributes.GameText);
        }

        public string AvatarName { get { return name.Value; } }

        public string AvatarGameText { get { return gameText.Value; } }

        public override ulong Version { get { return base.Version + name.Version + gameText.Version; } }
    }
}
