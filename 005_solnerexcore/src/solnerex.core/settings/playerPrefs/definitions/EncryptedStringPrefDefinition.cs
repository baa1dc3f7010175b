/*
 * Stores a string pref as base64 of a random AES IV followed by the CBC ciphertext, and decrypts
 * it on read; when decoding or decryption throws a format, crypto or argument error, the read
 * gives the default instead.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace solnerex.core.settings.playerPrefs.definitions
{
    /// A text pref kept encrypted (AES, under a key made from the given secret), so that the PlayerPrefs don't show it.
    public class EncryptedStringPrefDefinition : StringPrefDefinition
    {
        readonly byte[] cipherKey;

        public EncryptedStringPrefDefinition(string key, string encryptionKey, bool isUserPref, string defaultValue, string settingNamespace = null) : base(key, isUserPref, defaultValue, settingNamespace)
        {
            // SHA-256 yields 32 bytes, so the cipher runs as AES-256, and the same secret always
            // gives the same key.
            cipherKey = SHA256.HashData(Encoding.UTF8.GetBytes(encryptionKey ?? string.Empty));
        }

        protected override string read(string storageKey)
        {
            var stored = base.read(storageKey);
            // An empty value is stored without encryption (see write), so it comes back as is.
            if (string.IsNullOrEmpty(stored)) return stored;
            try
            {
                var bytes = Convert.FromBase64String(stored);
                using (var aes = Aes.Create())
                {
                    aes.Key = cipherKey;
                    // BlockSize is in bits: 128 bits gives a 16-byte IV, taken from the front of
                    // the stored bytes.
                    var iv = new byte[aes.BlockSize / 8];
                    // Stored bytes shorter than the IV make this throw ArgumentException, which
                    // the catch turns into the default.
                    Array.Copy(bytes, iv, iv.Length);
                    return Encoding.UTF8.GetString(aes.DecryptCbc(bytes.AsSpan(iv.Length), iv));
                }
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException || e is ArgumentException)
            {
                // written on another device or under another key: nothing to read back
                return Default;
            }
        }

        protected override void write(string storageKey, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                base.write(storageKey, value);
                return;
            }
            using (var aes = Aes.Create())
            {
                aes.Key = cipherKey;
                // A fresh IV on each write stores the same value as different text each time.
                aes.GenerateIV();
                var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
                var bytes = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(bytes, 0);
                cipher.CopyTo(bytes, aes.IV.Length);
                base.write(storageKey, Convert.ToBase64String(bytes));
            }
        }
    }
}
