/*
 * Wraps the account the server sent. The id and user name are fixed at construction, while the
 * attributes come out as MutableAttribute through GetAttribute and are patched in place by Update.
 * Version sums the attribute versions, so any attribute whose version rises raises it.
 */
using solnerex.core.attributes;
using solnerex.core.data.composition;

namespace solnerex.core.account
{
    /// The data component of the player's account: its id, user name and attributes; the game's account data sit beside it.
    public class AccountComponent : DataComponent, IHasAttributes, IVersionedModel
    {
        readonly MutableAttributes attributes;

        public AccountComponent(SerializableAccount account)
        {
            AccountID = account.AccountID;
            Username = account.Username;
            // The serialized account's own attribute set is kept by reference rather than copied
            // here, and null becomes an empty set.
            attributes = account.Attributes ?? new MutableAttributes();
        }

        public AccountID AccountID { get; private set; }

        public string Username { get; private set; }

        public ulong Version
        {
            get
            {
                ulong version = 0;
                foreach (var attribute in attributes) version += attribute.Version;
                return version;
            }
        }

        public MutableAttribute<T> GetAttribute<T>(AttributeDefinition<T> definition)
        {
            // Unlike the ability component, this returns the MutableAttribute type rather than a
            // read-only one.
            return attributes.GetAttribute(definition);
        }

        IAttribute<T> IHasAttributes.GetAttribute<T>(AttributeDefinition<T> definition)
        {
            return GetAttribute(definition);
        }

        /// Takes the server's changes to the account's attributes.
        public void Update(System.Collections.Generic.IEnumerable<IAttribute> changed)
        {
            attributes.Update(changed);
        }

        public static explicit operator ReadOnlyAttributes(AccountComponent account)
        {
            // Lets code that takes ReadOnlyAttributes reach this component's attribute set through
            // an explicit cast.
            return account.attributes;
        }
    }
}
