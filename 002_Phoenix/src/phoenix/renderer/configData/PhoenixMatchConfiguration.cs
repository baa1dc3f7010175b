namespace phoenix.renderer.configData
{
    /// The configuration of a card shown in a match: also whether it may show a design-change hint, and whether the
    /// opponent is touching it (its OpponentInteractingData, added to the composition when first set).
    public class PhoenixMatchConfiguration : PhoenixConfiguration
    {
        public bool Hintable;

        public bool OpponentInteracting
        {
            get
            {
                // Reads false, without adding any data, when there is no composition or the value
                // was never set.
                var data = Composition != null ? Composition.TryGetOne<OpponentInteractingData>() : null;
                return data != null && data.OpponentInteracting;
            }
            set
            {
                // A value set before the configuration is in a composition is dropped.
                if (Composition == null) return;
                // The data is added on the first set only; later sets reuse it.
                var data = Composition.TryGetOne<OpponentInteractingData>() ?? Composition.Add(new OpponentInteractingData());
                data.OpponentInteracting = value;
            }
        }
    }
}
