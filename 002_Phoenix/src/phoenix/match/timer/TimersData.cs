/*
 * Exposes the NamedTimer[] attribute of an attribute holder as a data component. Its version is
 * taken straight from the attribute. Clone shares the attribute reference, so clones see the same
 * values and version.
 */
using System;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.timers;
using phoenix.attributes;

namespace phoenix.match.timer
{
	internal sealed class TimersData :
		DataComponent,
		IVersionedModel
	{
        IAttribute<NamedTimer[]> timers;

        public TimersData(IHasAttributes attributes)
		{
            this.timers = attributes.GetAttribute<NamedTimer[]>(PhoenixAttributes.Timers);
        }

        private TimersData(TimersData other)
		{
            this.timers = other.timers;
        }


        public NamedTimer[] Timers {
            get { return timers.Value; }
        }

        public ulong Version {
            // The explicit cast throws InvalidCastException if the attribute object does not
            // implement IVersionedModel.
            get { return ((IVersionedModel)this.timers).Version; }
        }

        public override DataComponent Clone()
		{
			return new TimersData( this );
		}
	}
}
