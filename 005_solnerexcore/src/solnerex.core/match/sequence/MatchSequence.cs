using System.Collections.Generic;

namespace solnerex.core.match.sequence
{
    /// A named sequence of the server, as its messages and nested sequences arrived, in order.
    public class MatchSequence : List<SequenceElement>
    {
        public MatchSequence(SequenceID id, string name)
        {
            ID = id;
            Name = name;
        }

        public SequenceID ID { get; private set; }

        public string Name { get; private set; }

        /// The attributes its StartSequence gave it.
        public attributes.ReadOnlyAttributes Attributes { get; set; }

        public override string ToString() { return string.Format("Sequence '{0}' ({1}, {2} elements)", Name, ID, Count); }
    }
}
