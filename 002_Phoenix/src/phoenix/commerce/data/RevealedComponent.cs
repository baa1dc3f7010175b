/*
 * Per-card flag recording whether an opened card has been revealed, with a version counter for
 * subscribers.
 */
using System;

using solnerex.core.data.composition;

namespace phoenix.commerce.data
{
    public class RevealedComponent : DataComponent , IVersionedModel
    {
        private bool revealed;

        public RevealedComponent( bool startRevealed )
        {
            this.revealed = startRevealed;
        }

        public bool Revealed
        {
            get
            {
                return this.revealed;
            }
            set
            {
                // Version rises from 0 only on a real change, so setting the same value twice does
                // not notify subscribers.
                if( this.revealed != value )
                {
                    this.revealed = value;
                    this.Version++;
                }
            }
        }

        public ulong Version
        {
            get;
            private set;
        }

        public override string ToString()
        {
            return string.Format( "RevealedComponent: Revealed={0}" , this.Revealed );
        }
    }
}
