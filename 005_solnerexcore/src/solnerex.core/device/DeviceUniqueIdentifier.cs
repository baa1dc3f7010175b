using System;
using System.Security.Cryptography;
using System.Text;

namespace solnerex.core.device
{
    /// An id of this device that stays the same from run to run: a hash of the machine's and the user's names.
    public static class DeviceUniqueIdentifier
    {
        static string id;

        public static string ID
        {
            get
            {
                if (id == null)
                {
                    id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
                }
                return id;
            }
        }
    }
}
