// Stand-in for the school's UserService.svc: sign-in, saved-session tokens, forgotten passwords, the parent's home data.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using VelbeTix;

namespace SchoolStandIn
{
    /// <summary>
    /// Signs users in and checks saved tokens against the user, Accounts and Tokens rows. Sign-in
    /// needs a matching password and an account at the chosen school code; it issues a token,
    /// replacing any row with the same value, and revokes that user's tokens on other device names.
    /// A token is two 16-hex-character SHA-256 prefixes, so ValidateMobileAuthToken recreates a
    /// lost row when the value still matches user, password and device, and reports a password
    /// change when the stored row's password differs or, with no row, when only the first half
    /// matches. The home data gathers the account's children, school specifications and
    /// permissions, and the announcements, alerts and current calendar events that Visible allows.
    /// </summary>
    public class UserServiceHandlers : Handlers
    {
        public UserServiceHandlers(School school) : base(school)
        {
        }

        public MobileServiceContext ParseSchoolString(string schoolString)
        {
            var name = (schoolString ?? "").Trim();
            return MobileContext(S.Rows("Schools").FirstOrDefault(s => string.Equals((string)s["SchoolName"], name, StringComparison.OrdinalIgnoreCase) || string.Equals((string)s["SchoolCode"], name, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>Wrong password, unknown user or no account at the chosen school: no result.</summary>
        public UserDetailsInfo AuthenticateMobileAppUser(string schoolDBName, string userName, string password, UserLoginDetailsInfo loginDetails)
        {
            var user = User(userName);
            if (user == null || (string)user["Password"] != password)
            {
                return null;
            }
            var accounts = S.Rows("Accounts", "UserLoginID", (string)user["UserLoginID"]).ToList();
            var account = accounts.FirstOrDefault(a => string.Equals((string)a["SchoolCode"], schoolDBName, StringComparison.OrdinalIgnoreCase));
            if (account == null)
            {
                return null;
            }
            var token = Issue(user, loginDetails?.HttpHeader ?? "device");
            foreach (var t in S.Rows("Tokens", "UserLoginID", (string)user["UserLoginID"]).Where(t => t != token && (string)t["DeviceName"] != (string)token["DeviceName"]))
            {
                t["Revoked"] = true;
            }
            var details = Details(account);
            return new UserDetailsInfo
            {
                UserAuthToken = Make<UserAuthToken>(token),
                UserAndSchoolDetails = accounts.Select(a => new UserAndSchoolDetails { SchoolCode = (string)a["SchoolCode"], SchoolName = (string)SchoolByCode((string)a["SchoolCode"])["SchoolName"], UserGuid = (string)a["UserGUID"] }).ToArray(),
                UserDetails = details,
                PermissionChangeTime = details.PermissionChangeTime,
                RestrictionListTimeChange = details.RestrictionListTimeChange
            };
        }

        /// <summary>
        /// Tokens are derived from user and device, then from user, password and device, so a saved token still holds after
        /// the server restarts, and one issued under an earlier password is still known as that user's.
        /// </summary>
        static string TokenFor(JObject user, string device)
        {
            return Hash(user["UserLoginID"] + "\n" + device) + Hash(user["UserLoginID"] + "\n" + user["Password"] + "\n" + device);
        }

        static string Hash(string text)
        {
            using (var sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").Substring(0, 16);
            }
        }

        JObject Issue(JObject user, string device)
        {
            var value = TokenFor(user, device);
            S.Rows("Tokens", "AuthToken", value).ToList().ForEach(t => t.Remove());
            return S.Add("Tokens", new JObject { ["AuthToken"] = value, ["DeviceName"] = device, ["UserLoginID"] = user["UserLoginID"], ["Password"] = user["Password"] }, "Id");
        }

        UserDetails Details(JObject account)
        {
            var user = UserOf(account);
            var school = SchoolByCode((string)account["SchoolCode"]);
            var login = Make<UserLoginInfo>(new
            {
                APRecordID = (int)account["APRecordID"],
                UserID = (int)account["UserID"],
                UserGUID = (string)account["UserGUID"],
                UserLoginID = (string)user["UserLoginID"],
                UserFullName = (string)user["UserFullName"],
                UserType = "CONTACT",
                SchoolCode = (string)school["SchoolCode"],
                SchoolName = (string)school["SchoolName"],
                // Only a district user (several schools) has a district code; a one-school user has none.
                DistrictCode = S.Rows("Accounts", "UserLoginID", (string)user["UserLoginID"]).Count() > 1 ? (string)school["DistrictCode"] : null,
                UserAccountLocked = (bool?)user["Locked"] ?? false,
                LockMessage = (string)user["LockMessage"],
                NewYearTransitionEnabled = (bool?)school["NewYearTransition"] ?? false
            });
            return new UserDetails { UserLoginInfo = login, MobileContext = MobileContext(school), PermissionChangeTime = (string)account["PermissionChangeTime"], RestrictionListTimeChange = (string)account["RestrictionListTimeChange"] };
        }

        /// <summary>Token unknown, revoked (signed in on another device) or older than a password change: TokenStatus false, with an empty token the app saves in place of the old one.</summary>
        public UserAuthTokenPermissions ValidateMobileAuthToken(string authToken, string deviceName, string permissionChangeDate, string userGuid, ApplicationContext context, string restrictionListChangeDate)
        {
            var token = S.Row("Tokens", "AuthToken", authToken);
            var account = AccountByGuid(userGuid) ?? Account(context);
            var user = UserOf(account) ?? User((string)token?["UserLoginID"]);
            if (user == null)
            {
                return new UserAuthTokenPermissions { TokenStatus = false, UserAuthDetails = new UserAuthToken { AuthToken = "", DeviceName = deviceName } };
            }
            account = account ?? S.Row("Accounts", "UserLoginID", (string)user["UserLoginID"]);
            if (token == null && authToken != null && authToken == TokenFor(user, deviceName))
            {
                token = Issue(user, deviceName);
            }
            bool passwordChanged = token != null ? (string)token["Password"] != (string)user["Password"] : authToken != null && authToken.StartsWith(Hash(user["UserLoginID"] + "\n" + deviceName));
            bool valid = token != null && !passwordChanged && !((bool?)token["Revoked"] ?? false) && (string)token["UserLoginID"] == (string)user["UserLoginID"];
            var school = SchoolByCode((string)account["SchoolCode"]);
            return new UserAuthTokenPermissions
            {
                TokenStatus = valid,
                IsPasswordChanged = passwordChanged,
                IsAccountLocked = (bool?)user["Locked"] ?? false,
                AccountLockedCustomMessage = (string)user["LockMessage"],
                IsNewYearTransition = (bool?)school["NewYearTransition"] ?? false,
                IsPermissionChanged = permissionChangeDate != null && permissionChangeDate != (string)account["PermissionChangeTime"],
                ChangeInRestrictionList = restrictionListChangeDate != null && restrictionListChangeDate != (string)account["RestrictionListTimeChange"],
                PermissionChangeDate = (string)account["PermissionChangeTime"],
                RestrictionListPermissionChangeDate = (string)account["RestrictionListTimeChange"],
                UserAuthDetails = valid ? Make<UserAuthToken>(token) : new UserAuthToken { AuthToken = "", DeviceName = deviceName }
            };
        }

        public SchoolInfoOnLogin[] GetAuthenticatedSchoolInfoOnLogin(string userName, string password)
        {
            var user = User(userName);
            return user == null || (string)user["Password"] != password ? null : GetSchoolInfoOnLogin(userName);
        }

        public SchoolInfoOnLogin[] GetSchoolInfoOnLogin(string userName)
        {
            var user = User(userName);
            return user == null ? null : S.Rows("Accounts", "UserLoginID", (string)user["UserLoginID"]).Select(a => new SchoolInfoOnLogin()).ToArray();
        }

        /// <summary>Records the reset request of a known user with an e-mail address.</summary>
        public void ForgotPassword(string userName, string url, out bool ForgotPasswordResult, out string errorMesg)
        {
            var user = User(userName);
            ForgotPasswordResult = false;
            if (user == null)
            {
                errorMesg = "INVALID_USER_NAME";
            }
            else if (string.IsNullOrEmpty((string)user["Email"]))
            {
                errorMesg = "INVALID_EMAIL";
            }
            else
            {
                S.Add("PasswordResets", new JObject { ["UserLoginID"] = user["UserLoginID"], ["Email"] = user["Email"], ["Url"] = url, ["RequestedOn"] = DateTime.Now }, "Id");
                ForgotPasswordResult = true;
                errorMesg = "";
            }
        }

        public ParentIndexInfo ParentIndex(ApplicationContext context, string[] portalSpecNames, int apRecordId)
        {
            var account = S.Row("Accounts", "APRecordID", apRecordId) ?? Account(context);
            if (account == null)
            {
                return null;
            }
            var school = SchoolByCode((string)account["SchoolCode"]);
            var code = (string)school["SchoolCode"];
            var kids = Children(account).ToList();
            Func<string, JObject[]> mine = t => S.Rows(t).Where(r => Visible(r, account, kids)).ToArray();
            return new ParentIndexInfo
            {
                StudentList = All<StudentInfo>(kids),
                PortalSpecification = All<PortalSpecificationInfo>(ForSchool("PortalSpecifications", code).Where(p => portalSpecNames == null || portalSpecNames.Contains((string)p["SpecificationGroup"]))),
                GroupPermissions = All<GroupPermissionInfo>(ForSchool("DashboardPermissions", code)),
                PGroupPermissions = All<GroupPermissionInfo>(ForSchool("ModulePermissions", code)),
                ShowNarratives = (bool?)school["ShowNarratives"] ?? false,
                HomeCommunication = new HomePageCommunicationInfo
                {
                    Announcements = All<AnnouncementInfo>(mine("Announcements")),
                    NotificationAlerts = All<AlertInfo>(mine("Alerts")),
                    CalendarEvents = All<CalendarEventsInfo>(mine("CalendarEvents").Where(e => (DateTime)e["EndDate"] >= DateTime.Today).OrderBy(e => (DateTime)e["StartDate"]))
                }
            };
        }

        public void GetPushNotificationSpec(ApplicationContext context, string districtCode, out bool GetPushNotificationSpecResult)
        {
            var school = SchoolOf(context) ?? S.Row("Schools", "DistrictCode", districtCode);
            GetPushNotificationSpecResult = (bool?)school?["PushNotifications"] ?? false;
        }

        public TupleOfintintintint GetUserTypeMaster()
        {
            return new TupleOfintintintint { Item3 = 3 };
        }

        public LoginPageSpecificationInfo GetLoginPageSpecInfo(string userGuid, ApplicationContext context)
        {
            var account = AccountByGuid(userGuid) ?? Account(context);
            return new LoginPageSpecificationInfo { checkuserIsInGroup = account != null && S.Rows("Groups").Any(g => InGroup(g, account)) };
        }

        public SchoolInfo GetSchoolInfo(ApplicationContext context)
        {
            var school = SchoolOf(context);
            return school == null ? null : new SchoolInfo { CurrentMarkingPeriodId = (int)school["CurrentMarkingPeriodId"] };
        }

        public UserDetails GetMobileAppUserDetails(string schoolCode, string userGuid)
        {
            var account = AccountByGuid(userGuid);
            if (account == null || !string.Equals((string)account["SchoolCode"], schoolCode, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            return Details(account);
        }

        /// <summary>Keeps one registration per installation.</summary>
        public bool RegisterUserForPush(CyteRix.DeviceRegistration registration)
        {
            if (registration == null || string.IsNullOrEmpty(registration.InstallationId))
            {
                return false;
            }
            S.Rows("PushRegistrations", "InstallationId", registration.InstallationId).ToList().ForEach(r => r.Remove());
            S.Add("PushRegistrations", School.From(registration), "Id");
            return true;
        }

        public bool DeregisterUserForPush(CyteRix.DeviceDeregister deregistration)
        {
            S.Rows("PushRegistrations").Where(r => (string)r["InstallationId"] == deregistration?.InstallationId && (string)r["SchoolCode"] == deregistration.SchoolCode).ToList().ForEach(r => r.Remove());
            return deregistration != null;
        }

        public string GetOLFLinkForUser(ApplicationContext context)
        {
            return (string)SchoolOf(context)?["OnlineFormsUrl"] ?? "";
        }
    }
}
