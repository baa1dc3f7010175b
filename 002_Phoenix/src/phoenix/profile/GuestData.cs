/*
 * Exposes a read-only nullable guest attribute as versioned data, with an unset value reported as
 * not a guest.
 */
using phoenix.profile;
using phoenix.profile.messages.incoming;
using System;
using solnerex.core.data.composition;
using solnerex.core.attributes;

namespace phoenix.profile
{
    public class GuestData : DataComponent, IVersionedModel
    {
        public GuestData(ReadOnlyAttribute<bool?> guestAttribute)
        {
            this.guestAttribute = guestAttribute;
        }

        /// <summary>
        /// Forwards the attribute's version, so subscribers see a change whenever the attribute
        /// changes.
        /// </summary>
        public ulong Version { get { return guestAttribute.Version; } }
        public bool IsGuest { get { return guestAttribute.Value.HasValue ? guestAttribute.Value.Value : false; } }

        private readonly ReadOnlyAttribute<bool?> guestAttribute;
    }
}
