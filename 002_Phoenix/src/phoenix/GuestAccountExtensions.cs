using phoenix.attributes;
using phoenix.profile;
using solnerex.core.account;

namespace phoenix
{
    /// Whether an account is a guest's, and whether the server asks that guest to register before playing on.
    public static class GuestAccountExtensions
    {
        public static bool IsGuest(this AccountComponent account)
        {
            // An account without GuestData counts as not a guest.
            GuestData guest = account.Composition.TryGetOne<GuestData>();
            return guest != null && guest.IsGuest;
        }

        public static bool IsRequiredToRegister(this AccountComponent account)
        {
            // An unset attribute reads as false, so registration is required only when it is set
            // true.
            return account.GetAttribute(PhoenixAttributes.GuestRegistrationRequired).Value.GetValueOrDefault();
        }
    }
}
