using solnerex.core.data.composition;
using UnityEngine;

namespace solnerex.core.account
{
    /// The logged-in player's account, built by the factory from what the source loads.
    public class AccountProvider : MonoBehaviour, IVersionedModel
    {
        IAccountSource source;
        ulong version;

        public static AccountProvider Find()
        {
            return Finder.FindOrThrow<AccountProvider>();
        }

        public IAccountFactory Factory { get; private set; }

        public AccountComponent Account { get; private set; }

        public bool Initialized { get { return Account != null; } }

        public ulong Version { get { return version + (Account == null ? 0 : Account.Version); } }

        public void SetFactory(IAccountFactory factory)
        {
            Factory = factory;
        }

        public void SetSource(IAccountSource source)
        {
            this.source = source;
            Set(null);
        }

        public void Request()
        {
            if (source != null) source.Request();
        }

        /// The account the source loaded (built by the factory), or null when there is none.
        public void Set(SerializableAccount account)
        {
            Account = account == null ? null : Factory.Create(account);
            version++;
        }

        void Update()
        {
            if (source != null) source.Update();
        }
    }
}
