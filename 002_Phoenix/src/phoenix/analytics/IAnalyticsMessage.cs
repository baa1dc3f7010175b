/*
 * Abstract base for analytics messages. Each subclass supplies an endpoint URL, a request body and
 * a POST flag, all built from the AnalyticsManager passed in. The base also gives subclasses a
 * lazily cached account ID and a Base64 helper.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using solnerex.core.account;

/**
 *This base class contains common functionality 
 *
 **/

namespace phoenix.analytics
{
    internal abstract class IAnalyticsMessage
    {
        /// <summary>
        /// The subclasses shown pair usePost true with a JSON body and usePost false with a
        /// key=value&amp; body.
        /// </summary>
        public abstract string url(AnalyticsManager mgr);
        public abstract string body(AnalyticsManager mgr);
        public abstract bool usePost();

        private solnerex.core.account.AccountProvider acctProvider = null;
        private AccountID _accountID = null;
        protected AccountID accountID
        {
            get {
                // The lookup repeats on each read until an account is found. It yields null while
                // there is no provider, the provider is not initialized or it has no account. Once
                // found, the ID stays cached for this message.
                if (_accountID == null && solnerex.core.Finder.TryFind(out acctProvider))
                {
                    if (acctProvider.Initialized && acctProvider.Account != null)
                    {
                        _accountID = acctProvider.Account.AccountID;
                    }
                }
                return _accountID;
            }
        }

        /// <summary>
        /// Encodes the text as UTF-8 bytes and then as Base64, so "ab" becomes "YWI=".
        /// </summary>
        protected string EncodeTo64(string toEncode) {
          byte[] toEncodeAsBytes = System.Text.Encoding.UTF8.GetBytes(toEncode);
          string returnValue = System.Convert.ToBase64String(toEncodeAsBytes);
          return returnValue;
        }
    }
}
