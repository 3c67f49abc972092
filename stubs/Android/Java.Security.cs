// Stand-in for Java.Security (+ .Spec) (Mono.Android): an in-memory key store holding the keys generated on the device.
using System.Collections.Generic;

namespace Java.Security
{
    public interface IKey
    {
        string Algorithm { get; }
        byte[] GetEncoded();
    }

    public class GeneralSecurityException : Java.Lang.Exception
    {
        public GeneralSecurityException(string message) : base(message)
        {
        }
    }

    public class InvalidKeyException : GeneralSecurityException
    {
        public InvalidKeyException(string message) : base(message)
        {
        }
    }

    public class KeyStoreException : GeneralSecurityException
    {
        public KeyStoreException(string message) : base(message)
        {
        }
    }

    public class KeyStore : Java.Lang.Object
    {
        /// <summary>
        /// Static and in memory, so keys are shared by every KeyStore instance and lost when the
        /// process ends, unlike the device's persistent AndroidKeyStore.
        /// </summary>
        internal static readonly Dictionary<string, IKey> AndroidKeys = new Dictionary<string, IKey>();
        bool loaded;

        KeyStore()
        {
        }

        public static KeyStore GetInstance(string type)
        {
            // Only this type is known here; Android also offers others such as PKCS12.
            if (type != "AndroidKeyStore")
            {
                throw new KeyStoreException(type + " not found");
            }
            return new KeyStore();
        }

        public void Load(Spec.IKeyStoreLoadStoreParameter param) => loaded = true;

        void Check()
        {
            if (!loaded)
            {
                throw new KeyStoreException("Uninitialized keystore");
            }
        }

        public bool IsKeyEntry(string alias)
        {
            Check();
            lock (AndroidKeys)
            {
                return AndroidKeys.ContainsKey(alias);
            }
        }

        public IKey GetKey(string alias, char[] password)
        {
            Check();
            lock (AndroidKeys)
            {
                return AndroidKeys.TryGetValue(alias, out var k) ? k : null;
            }
        }

        public void DeleteEntry(string alias)
        {
            Check();
            lock (AndroidKeys)
            {
                AndroidKeys.Remove(alias);
            }
        }
    }
}

namespace Java.Security.Spec
{
    public interface IAlgorithmParameterSpec
    {
    }

    public interface IKeyStoreLoadStoreParameter
    {
    }
}
