/*
 * Converts strings to and from Base64 text using AES with a fixed key and IV written into both
 * methods. Both methods must use the same key, IV and UTF-16 text encoding so that
 * Decrypt(Encrypt(s)) returns s. Encrypt lets exceptions propagate, while Decrypt reports them and
 * returns an empty string.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace ParentPlus_Android.Utility
{
    class CipherUtility
    {
        #region METHODS
        /// <summary>
        /// Encrypt the plain text.
        /// </summary>
        /// <param name="inputText">plain text</param>
        /// <returns>Encrypted string</returns>
        public static string Encrypt(string inputText)
        {
            byte[] encryptables = Encoding.Unicode.GetBytes(inputText);
            AesManaged aesManaged = new AesManaged();
            byte[] Key = new byte[33];
            byte[] IV = new byte[17];

            // UTF-16 gives two bytes per character. The 16-character key text becomes 32 bytes, an
            // AES-256 key, and the 8-character IV text becomes 16 bytes, one AES block.
            Key = Encoding.Unicode.GetBytes("ENCRYPTION__KEYS");
            IV = Encoding.Unicode.GetBytes("ENVECTOR");

            var encryptor = aesManaged.CreateEncryptor(Key, IV);
            var memoryStream = new MemoryStream();
            var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
            cryptoStream.Write(encryptables, 0, encryptables.Length);
            // Writes the padded final block; without it the last block would be missing from the
            // output. Example: "abc" is 6 bytes in UTF-16, padded to 16, which gives 24 Base64
            // characters.
            cryptoStream.FlushFinalBlock();
            return Convert.ToBase64String(memoryStream.ToArray());

        }
        /// <summary>
        /// Decrypt the Encrypted text.
        /// </summary>
        /// <param name="inputText">Encrypted text</param>
        /// <returns>Plain text</returns>
        public static string Decrypt(string inputText)
        {
            try
            {
                AesManaged aesManaged = new AesManaged();

                var encrypted = Convert.FromBase64String(inputText);

                byte[] Key = new byte[32];
                byte[] IV = new byte[32];

                Key = Encoding.Unicode.GetBytes("ENCRYPTION__KEYS");
                IV = Encoding.Unicode.GetBytes("ENVECTOR");

                using (var decryptor = aesManaged.CreateDecryptor(Key, IV))
                {
                    using (var memoryStream = new MemoryStream(encrypted))
                    {
                        using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                        {
                            // The plaintext is never longer than the padded ciphertext, so a
                            // buffer of encrypted.Length bytes is large enough.
                            var decryptedBytes = new byte[encrypted.Length];
                            var decryptedByteCount = cryptoStream.Read(decryptedBytes, 0, decryptedBytes.Length);
                            return Encoding.Unicode.GetString(decryptedBytes, 0, decryptedByteCount);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Malformed Base64 input or a padding mismatch during decryption ends up here.
                reusables.generalInsight(Ex,
                   "CipherUtility",
                   MethodBase.GetCurrentMethod().Name);
                return string.Empty;
            }
        }
        #endregion
    }
}
