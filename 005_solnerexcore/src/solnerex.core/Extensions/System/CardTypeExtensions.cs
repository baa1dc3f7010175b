using phoenix.enums;

namespace solnerex.core.Extensions.System
{
    /// Extension tests on card types, as the deck editor's stacks ask them.
    public static class CardTypeExtensions
    {
        public static bool IsAvatarType(this CardTypes? type)
        {
            return DeckbuilderUtil.IsAvatarType(type);
        }
    }
}
