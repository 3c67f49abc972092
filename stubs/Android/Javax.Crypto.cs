// Stand-in for Javax.Crypto (+ .Spec) (Mono.Android): secret keys, a key generator and an AES cipher.
using System;
using System.Security.Cryptography;
using Java.Security;

namespace Javax.Crypto
{
    public interface ISecretKey : IKey
    {
    }

    public enum CipherMode
    {
        EncryptMode = 1,
        DecryptMode = 2
    }

    public class BadPaddingException : GeneralSecurityException
    {
        public BadPaddingException(string message) : base(message)
        {
        }
    }

    public class IllegalBlockSizeException : GeneralSecurityException
    {
        public IllegalBlockSizeException(string message) : base(message)
        {
        }
    }

    public class NoSuchPaddingException : GeneralSecurityException
    {
        public NoSuchPaddingException(string message) : base(message)
        {
        }
    }

    public class KeyGenerator : Java.Lang.Object
    {
        readonly string algorithm;
        readonly bool android;
        string alias;
        int size = 256;

        KeyGenerator(string algorithm, bool android)
        {
            this.algorithm = algorithm;
            this.android = android;
        }

        public static KeyGenerator GetInstance(string algorithm, string provider) => new KeyGenerator(algorithm, provider == "AndroidKeyStore");

        public void Init(int keySize) => size = keySize;

        public void Init(Java.Security.Spec.IAlgorithmParameterSpec spec)
        {
            var k = spec as Android.Security.Keystore.KeyGenParameterSpec;
            alias = k?.KeystoreAlias;
            size = k != null && k.KeySize > 0 ? k.KeySize : size;
        }

        public ISecretKey GenerateKey()
        {
            var bytes = new byte[size / 8];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            // The key keeps its bytes, so GetEncoded returns them even for AndroidKeyStore keys,
            // for which Android returns null.
            var key = new Spec.SecretKeySpec(bytes, algorithm);
            if (android && alias != null)
            {
                lock (KeyStore.AndroidKeys)
                {
                    KeyStore.AndroidKeys[alias] = key;
                }
            }
            return key;
        }
    }

    public class Cipher : Java.Lang.Object
    {
        readonly string transformation;
        ICryptoTransform transform;

        Cipher(string transformation)
        {
            this.transformation = transformation;
        }

        public static Cipher GetInstance(string transformation)
        {
            // Any non-AES transformation throws NoSuchPaddingException here; Java reports an
            // unsupported algorithm with NoSuchAlgorithmException.
            if (!transformation.StartsWith("AES", StringComparison.OrdinalIgnoreCase))
            {
                throw new NoSuchPaddingException(transformation);
            }
            return new Cipher(transformation);
        }

        public string Algorithm => transformation;
        public byte[] GetIV() => IV;
        public byte[] IV { get; private set; }

        public void Init(CipherMode opmode, IKey key) => Init(opmode, key, null);

        public void Init(CipherMode opmode, IKey key, Java.Security.Spec.IAlgorithmParameterSpec spec)
        {
            if (key == null)
            {
                throw new InvalidKeyException("null key");
            }
            var aes = Aes.Create();
            aes.Key = key.GetEncoded();
            // Any mode other than ECB, GCM included, becomes CBC, and the padding part is ignored,
            // so .NET's default PKCS7 padding always applies.
            aes.Mode = transformation.IndexOf("/ECB", StringComparison.OrdinalIgnoreCase) > 0 ? System.Security.Cryptography.CipherMode.ECB : System.Security.Cryptography.CipherMode.CBC;
            aes.IV = (spec as Spec.IvParameterSpec)?.GetIV() ?? aes.IV;
            IV = aes.IV;
            transform = opmode == CipherMode.DecryptMode ? aes.CreateDecryptor() : aes.CreateEncryptor();
        }

        public byte[] DoFinal(byte[] input)
        {
            if (transform == null)
            {
                throw new Java.Lang.IllegalStateException("Cipher not initialized");
            }
            try
            {
                return transform.TransformFinalBlock(input, 0, input.Length);
            }
            catch (CryptographicException e)
            {
                // Every CryptographicException, including a wrong input length, becomes
                // BadPaddingException, where Java uses IllegalBlockSizeException for the length
                // case.
                throw new BadPaddingException(e.Message);
            }
        }
    }
}

namespace Javax.Crypto.Spec
{
    public class SecretKeySpec : Java.Lang.Object, ISecretKey
    {
        readonly byte[] key;

        public SecretKeySpec(byte[] key, string algorithm)
        {
            this.key = (byte[])key.Clone();
            Algorithm = algorithm;
        }

        public string Algorithm { get; }
        public byte[] GetEncoded() => (byte[])key.Clone();
    }

    public class IvParameterSpec : Java.Lang.Object, Java.Security.Spec.IAlgorithmParameterSpec
    {
        readonly byte[] iv;

        public IvParameterSpec(byte[] iv)
        {
            this.iv = (byte[])iv.Clone();
        }

        public byte[] GetIV() => (byte[])iv.Clone();
    }
}
