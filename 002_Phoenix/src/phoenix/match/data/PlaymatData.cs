using System;
using phoenix.attributes;
using phoenix.enums;
using solnerex.core.data.composition;
using solnerex.core.match;

namespace phoenix.match.data
{
    /// The playmat's part of the game state: the phase of the turn, from the playmat entity's Phase attribute.
    public class PlaymatData : DataComponent
    {
        /// Which main phase of the turn it is (1 before combat, 2 after), as the server numbers it.
        public int MainPhaseNumber
        {
            get { return GetOne<EntityComponent>().GetAttribute(PhoenixAttributes.MainPhaseNumber).Value ?? 1; }
        }

        /// The phase the server last set, or null before it sets one.
        public Phases? Phase
        {
            get { return GetOne<EntityComponent>().GetAttribute(PhoenixAttributes.Phase).Value; }
        }
    }
}
