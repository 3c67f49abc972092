using Android.App;
using Android.Gms.Common;
using Android.Support.V4.Hardware.Fingerprint;
using System;
using System.Reflection;
using System.Security.Cryptography;

namespace ParentPlus_Android.Classes
{
    /// <summary>
    /// Receives fingerprint scan results and forwards them to the IFingerprintStatus listener.
    /// </summary>
    class FingerprintHandler : FingerprintManagerCompat.AuthenticationCallback
    {
        private static readonly byte[] SECRET_BYTES = { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        private Activity activity;

        IFingerprintStatus listner;
        public FingerprintHandler(Activity _activity, IFingerprintStatus _listner)
        {
            activity = _activity;
            listner = _listner;
        }

        public override void OnAuthenticationSucceeded(FingerprintManagerCompat.AuthenticationResult result)
        {
            try
            {
                // When a cipher is attached, success also requires the cipher the scan unlocked to
                // complete an operation.
                if (result.CryptoObject.Cipher != null)
                {
                    try
                    {
                        // The output is discarded. Only whether DoFinal completes matters.
                        result.CryptoObject.Cipher.DoFinal(SECRET_BYTES);
                        ReportSuccess();
                    }
                    catch (Javax.Crypto.BadPaddingException)
                    {
                        // A padding or block-size failure is reported as a rejected fingerprint,
                        // not as an error.
                        ReportAuthenticationFailed();
                    }
                    catch (Javax.Crypto.IllegalBlockSizeException)
                    {
                        ReportAuthenticationFailed();
                    }
                }
                else
                {
                    // With no cipher attached, the scan result alone counts as success.
                    ReportSuccess();
                }
            }
            catch (Java.Lang.Exception e)
            {
                // Other Java exceptions are logged, and the listener is not notified.
                reusables.generalInsight(e,
                        GetType().Name,
                        MethodBase.GetCurrentMethod().Name);
            }
        }
        void ReportSuccess()
        {
            listner.SuccessFingerPrint();
        }

        /**
         * Passes a scan error or help message on to the listener.
         */
        void ReportScanFailure(int errMsgId, string errorMessage)
        {
            listner.ErrorMessageFingerPrint(errMsgId, errorMessage);
        }

        /**
         * Notifies the listener that the fingerprint was not accepted.
         */
        void ReportAuthenticationFailed()
        {
            listner.FailedFingerPrint();

        }

        /**
         * This method is called if an unrecoverable error has happened (ie: Too many retry attempts,
         * Hardware failure, etc.) and the fingerprint scanning will stop.
         */
        public override void OnAuthenticationError(int errMsgId, Java.Lang.ICharSequence errString)
        {
            // The system stops scanning after this call, so the listener gets the final error
            // text.
            ReportScanFailure(errMsgId, errString.ToString());
        }

        /**
         * Called if a fingerprint is valid but not recognized.
         */
        public override void OnAuthenticationFailed()
        {
            ReportAuthenticationFailed();
        }

        /**
         * Called when a recoverable error has been encountered during authentication. The help
         * string is provided to give the user guidance for what went wrong.
         */
        public override void OnAuthenticationHelp(int helpMsgId, Java.Lang.ICharSequence helpString)
        {
            ReportScanFailure(helpMsgId, helpString.ToString());
        }


    }
  }
