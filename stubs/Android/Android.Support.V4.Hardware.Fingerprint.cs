// Stand-in for Android.Support.V4.Hardware.Fingerprint, Android.Hardware.Fingerprints and Android.Support.V4.OS (support library): the sensor answers the phone's `finger ok|bad`.
using System;
using Android.StandIn;

namespace Android.Support.V4.OS
{
    public class CancellationSignal : Java.Lang.Object
    {
        event Action Canceled;

        public bool IsCanceled { get; private set; }

        public void Cancel()
        {
            if (IsCanceled)
            {
                return;
            }
            IsCanceled = true;
            Canceled?.Invoke();
        }

        internal void OnCancel(Action action) => Canceled += action;
    }
}

namespace Android.Support.V4.Hardware.Fingerprint
{
    public class FingerprintManagerCompat : Java.Lang.Object
    {
        FingerprintManagerCompat()
        {
        }

        public static FingerprintManagerCompat From(Android.Content.Context context) => new FingerprintManagerCompat();

        public bool IsHardwareDetected => Device.FingerprintHardware;
        public bool HasEnrolledFingerprints => Device.FingerprintHardware && Device.FingerprintsEnrolled;

        /// <summary>
        /// The flags and handler arguments are ignored; callbacks come through Device.Post or the
        /// sensor listener, not on the given handler's thread.
        /// </summary>
        public void Authenticate(CryptoObject crypto, int flags, Android.Support.V4.OS.CancellationSignal cancel, AuthenticationCallback callback, Android.OS.Handler handler)
        {
            if (cancel != null && cancel.IsCanceled)
            {
                return;
            }
            if (!HasEnrolledFingerprints)
            {
                Device.Post(() => callback.OnAuthenticationError(11, new Java.Lang.String("No fingerprints registered.")));
                return;
            }
            int failures = 0;
            Action<bool> listen = null;
            listen = ok =>
            {
                if (ok)
                {
                    Device.StopFinger(listen);
                    callback.OnAuthenticationSucceeded(new AuthenticationResult(crypto));
                }
                else if (++failures < 5)
                {
                    callback.OnAuthenticationFailed();
                }
                else
                {
                    Device.StopFinger(listen);
                    callback.OnAuthenticationFailed();
                    callback.OnAuthenticationError(7, new Java.Lang.String("Too many attempts. Try again later."));
                }
            };
            Device.ListenFinger(listen);
            cancel?.OnCancel(() =>
            {
                if (Device.StopFinger(listen))
                {
                    Device.Post(() => callback.OnAuthenticationError(5, new Java.Lang.String("Fingerprint operation canceled.")));
                }
            });
        }

        public class CryptoObject : Java.Lang.Object
        {
            public CryptoObject(Javax.Crypto.Cipher cipher)
            {
                Cipher = cipher;
            }

            public Javax.Crypto.Cipher Cipher { get; }
        }

        public class AuthenticationResult : Java.Lang.Object
        {
            public AuthenticationResult(CryptoObject crypto)
            {
                CryptoObject = crypto;
            }

            public CryptoObject CryptoObject { get; }
        }

        public abstract class AuthenticationCallback : Java.Lang.Object
        {
            public virtual void OnAuthenticationError(int errMsgId, Java.Lang.ICharSequence errString)
            {
            }

            public virtual void OnAuthenticationFailed()
            {
            }

            public virtual void OnAuthenticationHelp(int helpMsgId, Java.Lang.ICharSequence helpString)
            {
            }

            public virtual void OnAuthenticationSucceeded(AuthenticationResult result)
            {
            }
        }
    }
}

namespace Android.Hardware.Fingerprints
{
    public class FingerprintManager : Java.Lang.Object
    {
        public bool HasEnrolledFingerprints => Device.FingerprintHardware && Device.FingerprintsEnrolled;
    }
}
