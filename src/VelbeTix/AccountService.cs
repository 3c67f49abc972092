/*
 * Wraps the asynchronous UserService requests behind the app's sign-in and start-up screens:
 * school lookup, username search, login, token validation, permission and dashboard downloads,
 * push settings, school info and user details. Each public method builds its own UserService,
 * starts one *Async request and attaches a completion handler to that instance. The handlers
 * follow one pattern: a WebException goes to socketError(), a null result goes to error() where it
 * is checked, and otherwise the result is written to the CyteRix singleton (and often saved)
 * before downloadComplete(tag). Shared state lives in the CyteRix singleton, the static
 * CyteRix.mobileContext and the "SharedPreferencesData" preferences file. Several requests read
 * userDetailsInfo or context, so a login or user-details call has to fill them first.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Http;
using Newtonsoft.Json;
using Android.Content;
using Newtonsoft.Json.Linq;
using System.Web;
using Android.App;
using System.Net;
using System.Reflection;
using System.IO;
using VelbeTix.DataAccessLayer;
using ParentPlus_Android;

namespace VelbeTix
{
    /// <summary>
    /// Runs the account requests against UserService and stores their results on the CyteRix
    /// singleton. Each public call starts one async request, and its completion handler reports
    /// back through serviceDelegate. Network failures go to socketError(), empty results go to
    /// error(), and success goes to downloadComplete(tag).
    /// </summary>
    public class AccountService : CyteRixervice
    {

        /// <summary>
        /// Both arguments go to the base constructor; the handlers below report through
        /// serviceDelegate and pass tag to downloadComplete, so the receiver can tell which request
        /// finished.
        /// </summary>
        public AccountService(ServiceTag tag, Object serviceDelegate)
            : base(tag, serviceDelegate)
        {

            
        }

        /// <summary>
        /// Looks up a school by name. On success CyteRix.mobileContext holds the returned
        /// context.
        /// </summary>
        public void registerSchool(String school)
        {
            try
            {
                // The exception message is not shown anywhere: the catch below turns an empty name
                // into a socketError() call, the same call a network failure produces.
                if (String.IsNullOrEmpty(school))
                {
                    throw new Exception("Please enter your School Name");
                }

                UserService userService = new UserService();
                userService.ParseSchoolStringAsync(school, "SCHOOL_STRING_KEY_PLACEHOLDER");
                // The handler is attached to this call's own UserService, so each call has exactly
                // one subscriber.
                userService.ParseSchoolStringCompleted += registrationCompleted;             
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        void registrationCompleted(object sender, ParseSchoolStringCompletedEventArgs args)
        {
            try
            {
                // Only a WebException counts as a socket error; any other error falls through to
                // the result checks below.
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();

                    return;
                }


                if (args.Result == null)
                {
                    serviceDelegate.error();

                    return;
                }

                // A school returned without the parent app license is reported through error(),
                // the same call as an empty result, so the receiver cannot tell the two apart.
                if (!args.Result.ParentMobileAppLicense)
                {
                    serviceDelegate.error();

                    return;

                }

                CyteRix.mobileContext = new MobileServiceContext();

                // mobileContext is reached through the type name, so it is static and the school's
                // context is visible to every later request made through the singleton.
                CyteRix.mobileContext = args.Result;

                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// The APRecordID is read from userDetailsInfo in both branches, so a login or
        /// GetMobileAppUserDetails has to have filled it; otherwise the dereference throws, the
        /// catch only logs, and serviceDelegate is never called.
        /// </summary>
        public void ValidateMobileAuthToken()
        {
            try
            {
                UserService userService = new UserService();
                // Both branches set the same two fields; the else branch first creates the context
                // the later requests send.
                if (CyteRix.cyteRix().context != null)
                {
                    CyteRix.cyteRix().context.UserRole = "CONTACT";
                    CyteRix.cyteRix().context.APRecordId = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.APRecordID;
                }
                else
                {
                    CyteRix.cyteRix().context = new ApplicationContext();
                    CyteRix.cyteRix().context.UserRole = "CONTACT";
                    CyteRix.cyteRix().context.APRecordId = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.APRecordID;
                }
                ISharedPreferences sharedPreference = Application.Context.GetSharedPreferences("SharedPreferencesData", FileCreationMode.Private);
                String GuidValue = "";
                // The GUID comes from the user details JSON stored under this key; with nothing
                // stored, an empty GUID is sent.
                if (sharedPreference.GetString("UserDeatailsInfoSP", null) != null)
                {
                    UserDetailsInfo userDetails = JsonConvert.DeserializeObject<UserDetailsInfo>(sharedPreference.GetString("UserDeatailsInfoSP", null));
                    GuidValue = userDetails.UserDetails.UserLoginInfo.UserGUID;
                }
                String permissionTimestamp = sharedPreference.GetString("UserPermissionTimestampSP", null);
                // An empty stored timestamp is sent as null, the same as a missing one; for
                // example, a stored "" and an absent key both reach the request as null.
                if (String.Equals("", permissionTimestamp))
                {
                    permissionTimestamp = null;
                }
                String restrictionTimestamp = sharedPreference.GetString("UserRestrictionTimestampSP", null);
                if (String.Equals("", restrictionTimestamp))
                {
                    restrictionTimestamp = null;
                }
                // A missing token is sent as null, but a missing device name is sent as an empty
                // string. The token and device-name keys are written by the multi-school path of
                // the login handler.
                userService.ValidateMobileAuthTokenAsync(sharedPreference.GetString("UserAuthTokenSP", null), sharedPreference.GetString("DeviceNameUDKey", ""), permissionTimestamp, GuidValue, CyteRix.cyteRix().context, restrictionTimestamp);
                userService.ValidateMobileAuthTokenCompleted += UserService_ValidateMobileAuthTokenCompleted;
            }
            catch (Exception ex)
            {
                // Failures here are only logged through reusables; no delegate method is called.
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void UserService_ValidateMobileAuthTokenCompleted(object sender, ValidateMobileAuthTokenCompletedEventArgs args)
        {
            try
            {
                // It is cleared before any check, so the flag is false after every completion,
                // including failed ones.
                reusables.callHealthService = false;
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();

                    return;
                }


                if (args.Result == null)
                {
                    serviceDelegate.error();

                    return;
                }

                CyteRix.cyteRix().userAuthTokenPermissions = new UserAuthTokenPermissions();

                CyteRix.cyteRix().userAuthTokenPermissions = args.Result;

                CyteRix.cyteRix().userAuthToken = new UserAuthToken();

                // The token is the UserAuthDetails part of the same response, so the permissions
                // and the token always come from one reply.
                CyteRix.cyteRix().userAuthToken = args.Result.UserAuthDetails;

                CyteRix.cyteRix().permissionChangeTime = args.Result.PermissionChangeDate;

                CyteRix.cyteRix().restrictionChangeTime = args.Result.RestrictionListPermissionChangeDate;

                CyteRix.cyteRix().isPasswordChanged = args.Result.IsPasswordChanged;

                SharedPreferencesDataLayer sharedPrefrencesLayer = new SharedPreferencesDataLayer();

                // The values passed are read back from the singleton fields just filled, so what
                // is saved matches this response.
                sharedPrefrencesLayer.SaveAuthenticationToken(CyteRix.cyteRix().userAuthToken.AuthToken, CyteRix.cyteRix().permissionChangeTime, CyteRix.cyteRix().restrictionChangeTime, CyteRix.cyteRix().userAuthToken.DeviceName);

                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                // As in ValidateMobileAuthToken, an exception here is logged and the delegate is
                // not called.
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// An empty user name or password throws, and the catch reports it as socketError();
        /// schoolDbName is passed on unchecked.
        /// </summary>
        public void downloadUserInfo(String userName, String password, String schoolDbName)
        {
            try
            {
                if (String.IsNullOrEmpty(userName))
                {
                    throw new Exception("Please enter Username");
                }

                if (String.IsNullOrEmpty(password))
                {
                    throw new Exception("Please enter Password");
                }

                UserService userService = new UserService();
                SharedPreferencesDataLayer sharedPreferencesDataLayer = new SharedPreferencesDataLayer();
                // getUserInfoDetails() runs on the calling thread before the request starts, and
                // it includes a blocking HTTP call for the IP address. The GUID is the one stored
                // for this user name.
                userService.AuthenticateMobileAppUserAsync(schoolDbName, userName, password, getUserInfoDetails(), "CONTACT", sharedPreferencesDataLayer.GetGUIDForUser(userName));
                userService.AuthenticateMobileAppUserCompleted += AuthenticateMobileAppUserCompleted ;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }
        private void AuthenticateMobileAppUserCompleted(object sender, AuthenticateMobileAppUserCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();

                    return;
                }

        
                if (args.Result == null)
                {
                    serviceDelegate.error();

                    return;
                }

                // The response replaces the whole userDetailsInfo, and its UserAuthToken replaces
                // the current token.
                CyteRix.cyteRix().userDetailsInfo = new UserDetailsInfo();

                CyteRix.cyteRix().userDetailsInfo = args.Result;

                CyteRix.cyteRix().userAuthToken = new UserAuthToken();

                CyteRix.cyteRix().userAuthToken = args.Result.UserAuthToken;

                // Permissions from an earlier token validation are dropped, so none from a
                // previous session stay on the singleton.
                CyteRix.cyteRix().userAuthTokenPermissions = null;

                // With two or more entries in UserAndSchoolDetails, only the token and device name
                // are saved and the caller is told at once. With one entry or none, the
                // single-school path below runs. A null array throws and ends in socketError().
                if (CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.Length > 1)
                {
                    // These are the keys ValidateMobileAuthToken reads, so a later validation
                    // sends this token.
                    ISharedPreferencesEditor editSharedPreference = Application.Context.GetSharedPreferences("SharedPreferencesData", FileCreationMode.Private).Edit();

                    editSharedPreference.PutString("UserAuthTokenSP", CyteRix.cyteRix().userAuthToken.AuthToken);

                    editSharedPreference.PutString("DeviceNameUDKey", CyteRix.cyteRix().userAuthToken.DeviceName);

                    editSharedPreference.Commit();

                    serviceDelegate.downloadComplete(tag);
                }
                else
                {
                    // For a locked account, no context is set and nothing is saved;
                    // downloadComplete is called and the lock flag stays on userDetailsInfo.
                    if (!CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.UserAccountLocked)
                    {
                        // The same MobileContext feeds both the singleton's context and the static
                        // mobileContext.
                        CyteRix.cyteRix().initializeContext(args.Result.UserDetails.MobileContext);
                        CyteRix.mobileContext = args.Result.UserDetails.MobileContext;
                        CyteRix.cyteRix().permissionChangeTime = args.Result.PermissionChangeTime;
                        CyteRix.cyteRix().restrictionChangeTime = args.Result.RestrictionListTimeChange;
                        ISharedPreferencesEditor editSharedPreference = Application.Context.GetSharedPreferences("SharedPreferencesData", FileCreationMode.Private).Edit();
                        editSharedPreference.PutBoolean("UserLogout", false);
                        editSharedPreference.Commit();
                        SharedPreferencesDataLayer sharedPrefrencesLayer = new SharedPreferencesDataLayer();
                        sharedPrefrencesLayer.SaveUserDeatailsInfo(args.Result);
                        sharedPrefrencesLayer.SaveAuthenticationToken(args.Result.UserAuthToken.AuthToken, args.Result.PermissionChangeTime, args.Result.RestrictionListTimeChange, args.Result.UserAuthToken.DeviceName);
                        
                        // There is no downloadComplete on this path. The chained school info
                        // request reports with the same tag when it ends, so the caller hears
                        // once, after school info is stored, or gets socketError() if that request
                        // fails.
                        downloadSchoolInfo();
                    }
                    else
                    {
                        serviceDelegate.downloadComplete(tag);

                    }

                }
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }


        /// <summary>
        /// Sends the user name and password with the fixed role. There is no empty check here,
        /// unlike in SerachUsername.
        /// </summary>
        public void PasswordVerification(String username, String password)
        {
            try
            {
                UserService userService = new UserService();
                userService.GetAuthenticatedSchoolInfoOnLoginAsync(username, "CONTACT", password);
                userService.GetAuthenticatedSchoolInfoOnLoginCompleted += GetAuthenticatedSchoolInfoOnLoginCompleted;

            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }
        void GetAuthenticatedSchoolInfoOnLoginCompleted(object sender, GetAuthenticatedSchoolInfoOnLoginCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();

                    return;
                }


                if (args.Result == null)
                {
                    serviceDelegate.error();

                    return;
                }

                // The result goes to schoolInfoOnLoginNew, which is separate from the
                // schoolInfoOnLogin field that SerachUsername fills.
                CyteRix.cyteRix().schoolInfoOnLoginNew = args.Result;

                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Looks up schools by user name alone; empty input throws and the catch reports it as
        /// socketError().
        /// </summary>
        public void SerachUsername(String username)
        {
            try
            {      

                if (String.IsNullOrEmpty(username))
                {
                    throw new Exception("Username cannot be empty");
                }

                UserService userService = new UserService();

                userService.GetSchoolInfoOnLoginAsync(username, "CONTACT");

                userService.GetSchoolInfoOnLoginCompleted += GetSchoolInfoOnLoginCompleted;
               
                
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }

            
        }

        void GetSchoolInfoOnLoginCompleted(object sender, GetSchoolInfoOnLoginCompletedEventArgs args)
        {
            try
            {           
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();

                    return;
                }


                if (args.Result == null)
                {
                    serviceDelegate.error();
                    
                    return;
                }
                
                CyteRix.cyteRix().schoolInfoOnLogin = args.Result;

                serviceDelegate.downloadComplete(tag);
                
                
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Any failure is swallowed, and the object goes out with the fields set so far. For
        /// example, if getIPAdd throws, HttpHeader and both admin flags are already set but
        /// UserIPAddress keeps its default.
        /// </summary>
        private UserLoginDetailsInfo getUserInfoDetails()
        {
            UserLoginDetailsInfo portalMobileUserLoginDetailsInfo = new UserLoginDetailsInfo();
            try
            {
                portalMobileUserLoginDetailsInfo.HttpHeader = getDeviceDetails();

                portalMobileUserLoginDetailsInfo.LoggedInAsAdmin = false;

                // Marks LoggedInAsAdmin as present, so its false value goes with the request.
                portalMobileUserLoginDetailsInfo.LoggedInAsAdminSpecified = true;

                portalMobileUserLoginDetailsInfo.UserIPAddress = getIPAdd();
                    
            }
            catch (Exception e)
            { 

            }
            return portalMobileUserLoginDetailsInfo;
        }

        private String getDeviceDetails()
        {

            // For example, Manufacturer "Maker", Model "X1" and Release "13" yield "Name:Maker,
            // Model:X1, SystemVersion: 13", with a space after "SystemVersion:" but none after the
            // other labels.
            var device = "Name:" + Android.OS.Build.Manufacturer + ", Model:" + Android.OS.Build.Model + ", SystemVersion: " +  Android.OS.Build.VERSION.Release ;
            return device;
        }

        private String getIPAdd()
        {
            string ip;
            // The lookup address comes from a string resource, and the request runs synchronously
            // on the calling thread; a failure throws to getUserInfoDetails.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Application.Context.GetString(Resource.String.ip_lookup_url));
            using (WebResponse response = request.GetResponse())
            using (StreamReader stream = new StreamReader(response.GetResponseStream()))
            {
                // Only trailing '\n' characters are removed; for example, a body ending in "\r\n"
                // keeps its "\r".
                ip = stream.ReadToEnd().TrimEnd('\n');
            }

            return ip;
        }

        /// <summary>
        /// Sends the user name with CyteRix.context and a fixed portal address. There is no input
        /// check or try block here, so an exception while building or starting the request reaches
        /// the caller.
        /// </summary>
        public void forgotPassword(String userName, String schoolName)
        {
            UserService userService = new UserService();

            var urlValue = "https://www.schoolportal.example/";

            userService.ForgotPasswordAsync(userName, CyteRix.cyteRix().context, urlValue);

            userService.ForgotPasswordCompleted += forgotPasswordComplete;
        }

        /// <summary>
        /// Each outcome is turned into a message in student.forgetPassErrStr, and downloadComplete
        /// runs after the try. A null student throws and is reported as socketError().
        /// </summary>
        void forgotPasswordComplete(object sender, ForgotPasswordCompletedEventArgs args)
        {

            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();

                    return;
                }


                // A false result maps the three known codes to messages; any other code falls
                // through to the generic sent-mail text.
                if (!args.ForgotPasswordResult)
                {
                    if (args.errorMesg == "INVALID_USER_NAME")
                    {
                        CyteRix.cyteRix().student.forgetPassErrStr = "Invalid User Name";
                    }
                    else if (args.errorMesg == "INVALID_EMAIL")
                    {
                        CyteRix.cyteRix().student.forgetPassErrStr = "Instructions to reset your password cannot be E-Mailed as you do not have an E-Mail Address. Please contact your school for further assistance.";
                    }
                    else if (args.errorMesg == "PROG_ERROR")
                    {
                        CyteRix.cyteRix().student.forgetPassErrStr = "An error occurred while processing your request. Please try again later.";

                    }
                    else
                    {
                        CyteRix.cyteRix().student.forgetPassErrStr = "An E-Mail with further instructions to reset your password has been sent to your E-Mail Address.";
                    }
                }
                else
                {
                    // The prefix "MAIL_TO_PARENTS:" is 16 characters, so Substring(16) drops
                    // exactly the prefix. A null errorMesg on a true result throws and ends in
                    // socketError().
                    if (args.errorMesg.StartsWith("MAIL_TO_PARENTS:"))
                    {
                        string errMsg = args.errorMesg.Substring(16);
                        string[] arr=errMsg.Split(',');

                        // For example, "MAIL_TO_PARENTS:A,B" leaves "A,B", splits into two items
                        // and is rejoined as "A, B".
                        errMsg = String.Join(", ", arr);
                        // One item gets the singular label. A prefix with nothing after it still
                        // splits into one empty item, so it gets the singular label with an empty
                        // address.
                        if (arr.Length==1)
                        {
                            CyteRix.cyteRix().student.forgetPassErrStr = "An E-Mail with further instructions to reset your password has been sent to the E-Mail Address below:\n E-Mail Address: " + errMsg;

                        }
                        else
                        {
                            CyteRix.cyteRix().student.forgetPassErrStr = "An E-Mail with further instructions to reset your password has been sent to the E-Mail Address below:\n E-Mail Addresses: " + errMsg;

                        }
                    }
                    else
                    {
                        CyteRix.cyteRix().student.forgetPassErrStr = "An E-Mail with further instructions to reset your password has been sent to your E-Mail Address.";
                    }
                }

            }
            catch (Exception)
            {
                serviceDelegate.socketError();
                return;
            }

            // This is reached on every path that did not return early, whichever message was
            // chosen above.
            serviceDelegate.downloadComplete(tag);

        }

        /// <summary>
        /// Requests ten portal specifications in one ParentIndex call. DownloadDashboardCount makes
        /// the same call with a single name and a smaller handler.
        /// </summary>
        public void downloadAllPermissions(int apRecoredId)
        {
            string[] portalSpecNames ={ "PARENTS AND STUDENTS", "ATTENDANCE", "CLASS SUMMARY PAGE", "DEMOGRAPHICS", "DISCIPLINE", "STUDENT SCHEDULE", "COURSE MEETING TIMES", "TEACHER DIRECTORY", "PARENT DIRECTORY", "STUDENT DIRECTORY" };

            UserService userService = new UserService();

            userService.ParentIndexAsync(CyteRix.cyteRix().context, portalSpecNames, apRecoredId, true, "CONTACT_GROUP", "CONTACT", false, true);
            userService.ParentIndexCompleted += downloadAllPermissionsCompleted;
        }

        /// <summary>
        /// There is no null-result check: a null Result or HomeCommunication throws and is reported
        /// as socketError().
        /// </summary>
        public void downloadAllPermissionsCompleted(object sender, ParentIndexCompletedEventArgs args)
        {

            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();

                    return;

                }

                // Cleared first, so if reading the response throws below, no older events stay
                // next to the socketError() report.
                CyteRix.cyteRix().calendarEvents = null;
                // Notification entries are split on IsAlert: true goes to alerts and false to
                // notifications.
                CyteRix.cyteRix().alerts = args.Result.HomeCommunication.NotificationAlerts.Where(val => val.IsAlert == true).ToArray();
                CyteRix.cyteRix().notifications = args.Result.HomeCommunication.NotificationAlerts.Where(r => r.IsAlert == false).ToArray();
                CyteRix.cyteRix().announcements = args.Result.HomeCommunication.Announcements;

                CyteRix.cyteRix().calendarEvents = args.Result.HomeCommunication.CalendarEvents;

                CyteRix.cyteRix().portalAdminUserInfo = args.Result.PGroupPermissions;

                CyteRix.cyteRix().portalSpecInfo = args.Result.PortalSpecification;

                CyteRix.cyteRix().DashBoardInfo = args.Result.GroupPermissions;

                CyteRix.cyteRix().students = args.Result.StudentList;

                CyteRix.cyteRix().narrativesTabPermission = args.Result.ShowNarratives;

                // The delegate is told before the data is saved. If saving then throws,
                // socketError() also runs after downloadComplete.
                serviceDelegate.downloadComplete(tag);

                SharedPreferencesDataLayer sharedPrefrencesLayer = new SharedPreferencesDataLayer();

                sharedPrefrencesLayer.SaveDownloadAllPermissionsInfo(CyteRix.cyteRix().alerts, CyteRix.cyteRix().notifications, CyteRix.cyteRix().announcements, CyteRix.cyteRix().calendarEvents, CyteRix.cyteRix().portalAdminUserInfo, CyteRix.cyteRix().portalSpecInfo, CyteRix.cyteRix().DashBoardInfo, CyteRix.cyteRix().students, CyteRix.cyteRix().narrativesTabPermission);
            }
            catch (Exception ex)
            {
               
                serviceDelegate.socketError();
                return;
            }

        }





        /// <summary>
        /// Uses the same ParentIndex arguments as downloadAllPermissions but asks only for the
        /// dashboard specification.
        /// </summary>
        public void DownloadDashboardCount(int apRecoredId)
        {
            string[] portalSpecNames = { "PARENTS AND STUDENTS" };

            UserService userService = new UserService();

            userService.ParentIndexAsync(CyteRix.cyteRix().context, portalSpecNames, apRecoredId, true, "CONTACT_GROUP", "CONTACT", false, true);
            userService.ParentIndexCompleted += DownloadDashboardCountCompleted;
        }

        /// <summary>
        /// Refreshes only the communication fields; the permissions, students and narratives flag
        /// from downloadAllPermissions stay as they were, and nothing is saved.
        /// </summary>
        public void DownloadDashboardCountCompleted(object sender, ParentIndexCompletedEventArgs args)
        {

            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();

                    return;

                }

                CyteRix.cyteRix().calendarEvents = null;
                CyteRix.cyteRix().alerts = args.Result.HomeCommunication.NotificationAlerts.Where(val => val.IsAlert == true).ToArray();
                CyteRix.cyteRix().notifications = args.Result.HomeCommunication.NotificationAlerts.Where(r => r.IsAlert == false).ToArray();
                CyteRix.cyteRix().announcements = args.Result.HomeCommunication.Announcements;

                CyteRix.cyteRix().calendarEvents = args.Result.HomeCommunication.CalendarEvents;
                serviceDelegate.downloadComplete(tag);
              
            }
            catch (Exception ex)
            {

                serviceDelegate.socketError();
                return;
            }
        }

        /// <summary>
        /// Needs context and userContactInfo to be set; there is no try block, so a null reaches
        /// the caller as an exception. The login ID fills both UserLoginName and SchoolEMail.
        /// </summary>
        public void GetPushNotificationPermissions(string districtCode)
        {
            UserService userService = new UserService();
            CyteRix.cyteRix().context.UserRole = "CONTACT";
            CyteRix.cyteRix().context.UserLoginName=CyteRix.cyteRix().userContactInfo.UserLoginID;
            CyteRix.cyteRix().context.UserName=CyteRix.cyteRix().userContactInfo.UserFullName;
            CyteRix.cyteRix().context.SchoolEMail=CyteRix.cyteRix().userContactInfo.UserLoginID;
            userService.GetPushNotificationSpecAsync(CyteRix.cyteRix().context, districtCode);
            userService.GetPushNotificationSpecCompleted += UserService_GetPushNotificationSpecCompleted;
        }
        private void UserService_GetPushNotificationSpecCompleted(object sender, GetPushNotificationSpecCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();

                    return;

                    
                }

                // The value comes from GetPushNotificationSpecResult rather than Result, and it is
                // stored without a null check.
                CyteRix.cyteRix().pushNotificationSpecResult = args.GetPushNotificationSpecResult;

                serviceDelegate.downloadComplete(tag);


            }
            catch
            {

                serviceDelegate.socketError();
              
                return;
            }
           
        }

        public void getUserTypeInfo()
        {
            UserService userService = new UserService();
            // The request uses the singleton's context as it stands; the completion stores the
            // returned value in UserTypeID.
            userService.GetUserTypeMasterAsync(CyteRix.cyteRix().context);
            userService.GetUserTypeMasterCompleted += getUserTypeMasterCompleted;
        }

        private void getUserTypeMasterCompleted(object sender, GetUserTypeMasterCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();

                    return;

                }

                CyteRix.cyteRix().UserTypeID = args.Result;

                serviceDelegate.downloadComplete(tag);

            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
                return;
            }
        }

		public void getpermissionForTabs()
		{
			UserService userService = new UserService();
			// The GUID is read from userDetailsInfo, so a login or GetMobileAppUserDetails has to
			// come first; otherwise this throws to the caller.
			userService.GetLoginPageSpecInfoAsync("CONTACT", CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.UserGUID, CyteRix.cyteRix().context);
			userService.GetLoginPageSpecInfoCompleted += UserService_GetLoginPageSpecInfoCompleted;
		}
        private void UserService_GetLoginPageSpecInfoCompleted(object sender, GetLoginPageSpecInfoCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();

                    return;

                }

                if (args.Result == null)
                {
                    serviceDelegate.error();

                    return;
                }

                // The specification is stored and reported before its group flag is saved.
                CyteRix.cyteRix().loginPageSpecification = args.Result;
                serviceDelegate.downloadComplete(tag);
                SharedPreferencesDataLayer sharedPrefrencesLayer = new SharedPreferencesDataLayer();
                // A null result is reported through error() above and never reaches this call.
                sharedPrefrencesLayer.SaveloginPageSpecInfo(args.Result.checkuserIsInGroup);
               
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
                return;
            }
            
        }


        /// <summary>
        /// Also started by the login and user-details handlers. It runs on the same instance, so
        /// its downloadComplete carries their tag.
        /// </summary>
        public void downloadSchoolInfo()
        {
            UserService userService = new UserService();
            userService.GetSchoolInfoAsync(CyteRix.cyteRix().context);
            userService.GetSchoolInfoCompleted += downloadSchoolInfoCompleted;



        }

        private void downloadSchoolInfoCompleted(object sender, GetSchoolInfoCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();

                    return;

                }

                // The result is stored and saved without a null check.
                CyteRix.cyteRix().schoolInfo = args.Result;

                serviceDelegate.downloadComplete(tag);

                SharedPreferencesDataLayer sharedPrefrencesLayer = new SharedPreferencesDataLayer();
                sharedPrefrencesLayer.SaveSchooInfo(args.Result);
            }
            catch (Exception ex)
            {

                serviceDelegate.socketError();
                return;
            }
        }

        /// <summary>
        /// A synchronous call that blocks until the service answers. It uses
        /// AdministrativeWebService's context rather than the singleton's, and exceptions reach the
        /// caller.
        /// </summary>
        public PortalSpecificationInfo[] downloadPermissions()
        {
            AdministrativeService administrativeService = new AdministrativeService();

            String[] dashBoard = { "PARENTS AND STUDENTS" };

            PortalSpecificationInfo[] portalSpec = administrativeService.GetPortalSpecificationsByGroup(AdministrativeWebService.getContext(), dashBoard);



            return portalSpec;
        }

        /// <summary>
        /// Loads user details by school code and GUID, without a password.
        /// </summary>
        public void GetMobileAppUserDetails(String schoolCode, string userGuid)
        {
            UserService userService = new UserService();
            userService.GetMobileAppUserDetailsAsync(schoolCode, userGuid);
            userService.GetMobileAppUserDetailsCompleted += GetMobileAppUserDetailsCompleted;

        }

        void GetMobileAppUserDetailsCompleted(object sender, GetMobileAppUserDetailsCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();

                    return;
                }


                if (args.Result == null)
                {
                    serviceDelegate.error();

                    return;
                }

                // Only UserDetails is replaced inside the existing userDetailsInfo, so that object
                // must already exist; otherwise this throws and socketError() is reported.
                CyteRix.cyteRix().userDetailsInfo.UserDetails = new UserDetails();

                CyteRix.cyteRix().userDetailsInfo.UserDetails = args.Result;
                if (!CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.UserAccountLocked)
                {
                    CyteRix.cyteRix().initializeContext(args.Result.MobileContext);
                    CyteRix.mobileContext = args.Result.MobileContext;
                    // The school info request starts before the timestamps and details are saved.
                    // Its completion, not this handler, calls downloadComplete for an unlocked
                    // account.
                    downloadSchoolInfo();
                    CyteRix.cyteRix().permissionChangeTime = args.Result.PermissionChangeTime;
                    CyteRix.cyteRix().restrictionChangeTime = args.Result.RestrictionListTimeChange;
                    ISharedPreferencesEditor editSharedPreference= Application.Context.GetSharedPreferences("SharedPreferencesData", FileCreationMode.Private).Edit();
                    editSharedPreference.PutBoolean("UserLogout", false);
                    // These are the keys ValidateMobileAuthToken reads back. Here they are written
                    // directly, whereas the login handler saves the times through
                    // SaveAuthenticationToken.
                    editSharedPreference.PutString("UserPermissionTimestampSP", args.Result.PermissionChangeTime);
                    editSharedPreference.PutString("UserRestrictionTimestampSP", args.Result.RestrictionListTimeChange);
                    editSharedPreference.Commit();
                    SharedPreferencesDataLayer sharedPrefrencesLayer = new SharedPreferencesDataLayer();
                    // Saves the merged userDetailsInfo, including any UserAndSchoolDetails from an
                    // earlier login.
                    sharedPrefrencesLayer.SaveUserDeatailsInfo(CyteRix.cyteRix().userDetailsInfo);                   
                }
                else
                {
                    serviceDelegate.downloadComplete(tag);

                }
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }
        public void GetOLFDetails()
        {
            UserService userService = new UserService();
            // The request sends the singleton's context, and the completion stores the result in
            // OLFResult without a null check.
            userService.GetOLFLinkForUserAsync(CyteRix.cyteRix().context);
            userService.GetOLFLinkForUserCompleted += UserService_GetOLFLinkForUserCompleted;

        }

        void UserService_GetOLFLinkForUserCompleted(object sender, GetOLFLinkForUserCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();

                    return;
                }

                CyteRix.cyteRix().OLFResult = args.Result;

                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }


        /// <summary>
        /// Returns a new context on each call. Only UserRole is set; it shares nothing with
        /// CyteRix.context.
        /// </summary>
        public static ApplicationContext getContext()
        {
            CyteRix cyteRix = CyteRix.cyteRix();


            // UserRole is the same fixed role that the other requests in this class send.
            ApplicationContext context = new ApplicationContext() { UserRole = "CONTACT" };



            return context;
        }
    }

}
