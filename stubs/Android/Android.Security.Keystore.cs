// Stand-in for Android.Security.Keystore (Mono.Android): key-generation parameters for keys kept in the AndroidKeyStore.
using System;

namespace Android.Security.Keystore
{
    [Flags]
    public enum KeyStorePurpose
    {
        Encrypt = 1,
        Decrypt = 2,
        Sign = 4,
    }

    public static class KeyProperties
    {
        public const string KeyAlgorithmAes = "AES";
        public const string BlockModeCbc = "CBC";
        public const string EncryptionPaddingPkcs7 = "PKCS7Padding";
    }

    public class KeyPermanentlyInvalidatedException : Java.Security.InvalidKeyException
    {
        public KeyPermanentlyInvalidatedException(string message) : base(message)
        {
        }
    }

    public class KeyGenParameterSpec : Java.Lang.Object, Java.Security.Spec.IAlgorithmParameterSpec
    {
        KeyGenParameterSpec()
        {
        }

        public string KeystoreAlias { get; private set; }
        public KeyStorePurpose Purposes { get; private set; }
        public int KeySize { get; private set; }
        public bool IsUserAuthenticationRequired { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly KeyGenParameterSpec spec = new KeyGenParameterSpec();

            public Builder(string keystoreAlias, KeyStorePurpose purposes)
            {
                spec.KeystoreAlias = keystoreAlias;
                spec.Purposes = purposes;
            }

            /// <summary>
            /// Both ignore their arguments here, whereas Android's builder stores the block modes
            /// and paddings in the spec it builds.
            /// </summary>
            public Builder SetBlockModes(params string[] blockModes) => this;
            public Builder SetEncryptionPaddings(params string[] paddings) => this;

            public Builder SetUserAuthenticationRequired(bool required)
            {
                spec.IsUserAuthenticationRequired = required;
                return this;
            }

            public KeyGenParameterSpec Build() => spec;
        }
    }
}
