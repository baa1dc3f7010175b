using phoenix.enums;

/// What the deck builder makes of a card type: deck cards (powers, units, spells, items) and avatars.
public static class DeckbuilderUtil
{
    public static bool IsCardType(CardTypes? type)
    {
        switch (type ?? CardTypes.Invalid)
        {
            case CardTypes.Power:
            case CardTypes.Unit:
            case CardTypes.Spell:
            case CardTypes.Item:
                return true;
            default:
                return false;
        }
    }

    public static bool IsAvatarType(CardTypes? type)
    {
        return type == CardTypes.Avatar;
    }
}
