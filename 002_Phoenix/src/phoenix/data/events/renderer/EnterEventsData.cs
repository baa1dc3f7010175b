/*
 * Holds the state of the event entry screen: the queue to join, whether an entry is in progress,
 * and the chest reward states. Both scalar setters call markDirty only when the value actually
 * changes. Version adds the chest list's own version to the base, so subscribers see changes of
 * either kind.
 */
using System;
using solnerex.core.data.composition;
using phoenix.enums;


namespace phoenix.data.events.renderer
{
    public class EnterEventsData : VersionedDataComponent
    {
        //---------------------------------------
        // Fields
        //---------------------------------------
        QueueName queueType;
        /// <summary>
        /// The join button sets this when clicked and clears it when it sends the player to buy
        /// currency. While it is set, further clicks do nothing.
        /// </summary>
        bool enteringEvent = false;

        //---------------------------------------
        // Properties
        //---------------------------------------
        public readonly VersionedList<ChestRewardStates> ChestRewards = new VersionedList<ChestRewardStates>();

        //---------------------------------------
        // Methods
        //---------------------------------------
        public override string ToString()
        { return String.Format("[EnterEventsData: QueueType={0}, EnteringEvent={1}]", QueueType, EnteringEvent); }

        //---------------------------------------------
        // Properties
        //---------------------------------------------
        public QueueName QueueType
        {
            get { return queueType; }
            // Setting the same value again leaves the version unchanged.
            set { if(queueType != value) { queueType = value;  markDirty(); } }
        }

        public bool EnteringEvent
        {
            get { return enteringEvent; }
            set { if(enteringEvent != value) { enteringEvent = value;  markDirty(); } }
        }

        public override ulong Version
        { get { return base.Version + ChestRewards.Version; } }
    }
}
