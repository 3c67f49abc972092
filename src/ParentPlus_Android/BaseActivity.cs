/*
 * Provides a base activity that reports each resume and pause to insightApplication, plus a static
 * check that acts on the token permission flags held by the CyteRix singleton. When the token is
 * valid, checkforfourparameters either sends a locked account to LockAccountWebView and wipes
 * saved login data, or sends the user back to HomeActivity when restrictions, permissions or the
 * new-year transition setting have changed. When the token is not valid, it shows an alert that
 * cannot be dismissed; its OK button resets shared reusables state, opens LoginActivity and clears
 * saved data.
 */
using VelbeTix;
using VelbeTix.DataAccessLayer;
using Android.App;
using Android.Content;
using System;
using System.Reflection;
using static VelbeTix.CyteRix;

namespace ParentPlus_Android
{
    [Activity(Label = "BaseActivity")]
    public class BaseActivity : Activity
    {
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Each resume is reported to insightApplication after the framework call; a subclass that
        /// overrides OnResume or OnPause keeps this reporting only by calling base.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            insightApplication.activityResumed();
        }

        protected override void OnPause()
        {
            base.OnPause();
            insightApplication.activityPaused();
        }

        /// <summary>
        /// The context is cast to Activity in both branches, so a context that is not an Activity
        /// makes the cast throw. Any exception goes to generalInsight instead of reaching the
        /// caller.
        /// </summary>
        public static void checkforfourparameters(Android.Content.Context cntxt)
        {
            try
            {
                if (VelbeTix.CyteRix.cyteRix().userAuthTokenPermissions != null && VelbeTix.CyteRix.cyteRix().userAuthTokenPermissions.TokenStatus == true)
                {
                    // True when the server's new-year transition flag differs from the stored
                    // login info, e.g. server true and stored false gives true.
                    var yearTransitionChanged = VelbeTix.CyteRix.cyteRix().userAuthTokenPermissions.IsNewYearTransition != VelbeTix.CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled;
                    if (VelbeTix.CyteRix.cyteRix().userAuthTokenPermissions.IsAccountLocked)
                    {
                        var activity = (Activity)cntxt;
                        reusables.navigate(cntxt, "LockAccountWebView", null, 0);
                        // The UserLogout flag is committed to the SharedPreferencesData file
                        // before clearDataOnLogout runs, after the lock page has been requested.
                        ISharedPreferencesEditor prefEditor = Android.App.Application.Context.GetSharedPreferences("SharedPreferencesData", FileCreationMode.Private).Edit();
                        prefEditor.PutBoolean("UserLogout", true);
                        prefEditor.Commit();
                        SharedPreferencesDataLayer s = new SharedPreferencesDataLayer();
                        s.clearDataOnLogout();
                    }
                    else
                    {
                        // Any one of the three changes enters this block, and isFromSplash is set
                        // before any navigation.
                        if ((VelbeTix.CyteRix.cyteRix().userAuthTokenPermissions.ChangeInRestrictionList || VelbeTix.CyteRix.cyteRix().userAuthTokenPermissions.IsPermissionChanged) | yearTransitionChanged)
                        {
                            reusables.isFromSplash = true;
                            if (yearTransitionChanged)
                            {
                                // The stored user details take the server value and are saved, so
                                // a later check finds both values equal and yearTransitionChanged
                                // comes out false.
                                VelbeTix.CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled = VelbeTix.CyteRix.cyteRix().userAuthTokenPermissions.IsNewYearTransition;
                                SharedPreferencesDataLayer s = new SharedPreferencesDataLayer();
                                s.SaveUserDeatailsInfo(VelbeTix.CyteRix.cyteRix().userDetailsInfo);
                                reusables.navigate(cntxt, "HomeActivity", null, 0);
                                // Resetting the local flag keeps the last else-if from saving and
                                // navigating again in this same call.
                                yearTransitionChanged = false;
                            }

                            if (VelbeTix.CyteRix.cyteRix().userAuthTokenPermissions.IsPermissionChanged)
                            {
                                reusables.navigate(cntxt, "HomeActivity", null, 0);
                            }
                            else if (VelbeTix.CyteRix.cyteRix().userAuthTokenPermissions.ChangeInRestrictionList)
                            {
                                reusables.navigate(cntxt, "HomeActivity", null, 0);
                            }
                            else if (yearTransitionChanged)
                            {
                                VelbeTix.CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled = VelbeTix.CyteRix.cyteRix().userAuthTokenPermissions.IsNewYearTransition;
                                SharedPreferencesDataLayer s = new SharedPreferencesDataLayer();
                                s.SaveUserDeatailsInfo(VelbeTix.CyteRix.cyteRix().userDetailsInfo);
                                reusables.navigate(cntxt, "HomeActivity", null, 0);
                            }
                        }
                    }
                }
                else
                {
                    var activity = (Activity)cntxt;
                    // The alert text depends on why the token is not valid: a password change
                    // picks passwordChanged, and any other cause picks PermissionChanged.
                    int s = VelbeTix.CyteRix.cyteRix().userAuthTokenPermissions.IsPasswordChanged ? Resource.String.passwordChanged : Resource.String.PermissionChanged;
                    AlertDialog.Builder dialog = new AlertDialog.Builder(cntxt);
                    dialog.SetTitle("Alert");
                    dialog.SetMessage(s);
                    dialog.SetCancelable(false);
                    // Runs only when OK is tapped. Cached student and calendar values are cleared,
                    // LoginActivity is opened and the saved session data is removed.
                    dialog.SetPositiveButton("OK", delegate
                    {
                        reusables.StudentCourseSkillInfo = null;
                        reusables.calcnt = "";
                        reusables.calTxt = "";
                        reusables.parentname = "";
                        VelbeTix.CyteRix.cyteRix().student.markingPeriods = null;
                        reusables.navigate(cntxt, "LoginActivity", null, 0);
                        reusables.isSubmenu = false;
                        reusables.handlingTwoProgressTabs = false;
                        reusables.handlingProgressReportNavigation = "";
                        SharedPreferencesDataLayer dataLayer = new SharedPreferencesDataLayer();
                        dataLayer.clearDataOnLogout();
                    });
                    dialog.Show();
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, "BaseActivity", MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
