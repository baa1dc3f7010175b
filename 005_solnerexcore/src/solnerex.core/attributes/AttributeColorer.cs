namespace solnerex.core.attributes
{
    /// How a number attribute stands against its printed value: raised, lowered or damaged by the match.
    public static class AttributeColorer
    {
        public enum State
        {
            Normal,
            Buffed,
            Debuffed,
            Damaged,
            NotModified,
        }

        public static State GetState(IAttribute<int?> attribute)
        {
            if (attribute == null || attribute.Value == null) return State.Normal;
            int value = attribute.Value.Value, original = attribute.OriginalValue ?? value, mod = attribute.ModValue ?? 0;
            if (mod > 0) return State.Buffed;
            if (mod < 0) return State.Debuffed;
            return value < original ? State.Damaged : State.Normal;
        }
    }
}
