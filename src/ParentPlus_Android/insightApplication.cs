using System;
using System.Reflection;
using Android.App;
using VelbeTix;

namespace ParentPlus_Android
{
    /// <summary>
    /// Records whether a screen of the app is in the foreground, and checks the saved session again
    /// when a screen comes back: the token is validated and the answer reaches that screen's
    /// downloadComplete(ServiceTag.Login).
    /// </summary>
    public static class insightApplication
    {
        static bool activityVisible;

        public static void activityResumed()
        {
            activityVisible = true;
        }

        public static void activityPaused()
        {
            activityVisible = false;
        }

        public static void activityRestarted(Activity activity)
        {
            try
            {
                if (activity is iCyteRixervice && CyteRix.cyteRix().userDetailsInfo != null && Common.isReachable())
                {
                    AccountService accountService = new AccountService(ServiceTag.Login, activity);
                    accountService.ValidateMobileAuthToken();
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, "insightApplication", MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
