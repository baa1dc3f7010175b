using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

namespace solnerex.core.platform.security
{
    /// Checks the servers' certificates: a chain that the system trusts, for the host asked for.
    public static class CertificateValidation
    {
        /// The check the game's TLS connections use; set by Init.
        public static RemoteCertificateValidationCallback Callback { get; private set; }

        public static void Init()
        {
            Callback = Validate;
        }

        public static bool Validate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            if (errors != SslPolicyErrors.None)
            {
                Debug.LogWarningFormat("Certificate refused: {0} ({1})", certificate != null ? certificate.Subject : "none", errors);
            }
            return errors == SslPolicyErrors.None;
        }
    }
}
