/*
 * Declares callbacks that report a fingerprint check's failure, success or error.
 */
namespace ParentPlus_Android.Classes
{
    public interface IFingerprintStatus
    {
        void FailedFingerPrint();
        void SuccessFingerPrint();
        void ErrorMessageFingerPrint(int id, string message);
    }
}
