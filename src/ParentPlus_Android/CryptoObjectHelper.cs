/*
 * Supplies the cipher that a fingerprint prompt is bound to. The constructor loads the
 * AndroidKeyStore, and BuildCryptoObject wraps whatever CreateCipher returns. CreateCipher
 * generates the AES key only when no entry exists under KEY_NAME, then starts an encrypting cipher
 * on it. After deleting an invalidated key, it may call itself once more.
 */
using Android.Security.Keystore;
using Android.Support.V4.Hardware.Fingerprint;
using Java.Security;
using Javax.Crypto;

namespace ParentPlus_Android
{
    /// <summary>
    /// Builds the crypto object a fingerprint read is bound to: an AES cipher over a key kept in
    /// the AndroidKeyStore, created on first use and made again if it was invalidated.
    /// </summary>
    public class CryptoObjectHelper
    {
        const string KEY_NAME = "ParentPlus.fingerprint_authentication_key";
        const string KEYSTORE_NAME = "AndroidKeyStore";
        /// <summary>
        /// Must match the block mode and padding set when the key is generated, or cipher setup
        /// fails.
        /// </summary>
        const string TRANSFORMATION = KeyProperties.KeyAlgorithmAes + "/" + KeyProperties.BlockModeCbc + "/" + KeyProperties.EncryptionPaddingPkcs7;

        readonly KeyStore keystore;

        public CryptoObjectHelper()
        {
            keystore = KeyStore.GetInstance(KEYSTORE_NAME);
            // AndroidKeyStore needs no input stream, so it is loaded with null.
            keystore.Load(null);
        }

        public FingerprintManagerCompat.CryptoObject BuildCryptoObject()
        {
            return new FingerprintManagerCompat.CryptoObject(CreateCipher(true));
        }

        Cipher CreateCipher(bool retry)
        {
            if (!keystore.IsKeyEntry(KEY_NAME))
            {
                KeyGenerator keyGenerator = KeyGenerator.GetInstance(KeyProperties.KeyAlgorithmAes, KEYSTORE_NAME);
                keyGenerator.Init(new KeyGenParameterSpec.Builder(KEY_NAME, KeyStorePurpose.Encrypt | KeyStorePurpose.Decrypt)
                    .SetBlockModes(KeyProperties.BlockModeCbc)
                    .SetEncryptionPaddings(KeyProperties.EncryptionPaddingPkcs7)
                    .SetUserAuthenticationRequired(true)
                    .Build());
                keyGenerator.GenerateKey();
            }
            Cipher cipher = Cipher.GetInstance(TRANSFORMATION);
            try
            {
                cipher.Init(Javax.Crypto.CipherMode.EncryptMode, keystore.GetKey(KEY_NAME, null));
            }
            catch (KeyPermanentlyInvalidatedException)
            {
                keystore.DeleteEntry(KEY_NAME);
                // The second call passes false, so at most one key is regenerated; a second
                // invalidation is rethrown to the caller.
                if (!retry)
                {
                    throw;
                }
                return CreateCipher(false);
            }
            return cipher;
        }
    }
}
