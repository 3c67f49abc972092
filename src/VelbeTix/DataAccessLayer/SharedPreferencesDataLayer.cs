/*
 * Persists the signed-in user's session in one private SharedPreferences file as JSON strings and
 * flags, and rebuilds the shared cyteRix() state from them. Each Save method writes its keys and
 * commits. UpdateUserDeatailsInfo can restore the session only after the user, school and
 * permissions keys have all been saved, and the login flag defaults to false when absent.
 * GetGUIDForUser keeps a per-user GUID map in the same file, and clearDataOnLogout blanks the
 * session keys. Every public method catches its own exceptions and logs them through
 * reusables.generalInsight instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ParentPlus_Android;

namespace VelbeTix.DataAccessLayer
{
    public class SharedPreferencesDataLayer
    {
        /// <summary>
        /// Runs on construction, so every instance opens the same private file named
        /// SharedPreferencesData.
        /// </summary>
        ISharedPreferences prefs = Application.Context.GetSharedPreferences("SharedPreferencesData", FileCreationMode.Private);

        public void SaveUserDeatailsInfo(UserDetailsInfo data)
		{
			try
			{
                ISharedPreferencesEditor edit = prefs.Edit();
                edit.PutString("UserDeatailsInfoSP", JsonConvert.SerializeObject(data));
                // Commit writes synchronously, so the value is on disk before the method returns.
                edit.Commit();
			}
			catch (Exception e)
			{
                reusables.generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);
			}
		}

		public void SaveSchooInfo(SchoolInfo data)
		{
			try
			{
                ISharedPreferencesEditor edit = prefs.Edit();
                edit.PutString("SchoolInfoSP", JsonConvert.SerializeObject(data));
                edit.Commit();
			}
			catch (Exception e)
			{
                reusables.generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);
			}
		}

		public void SaveloginPageSpecInfo(Boolean data)
		{
			try
			{
                ISharedPreferencesEditor edit = prefs.Edit();
                edit.PutBoolean("loginPageSpecInfoSP", data);
                edit.Commit();
			}
			catch (Exception e)
			{
                reusables.generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Packs nine values into a dictionary keyed 1 to 9 in parameter order;
		/// UpdateUserDeatailsInfo reads them back by the same numbers and casts, so keys, order and
		/// types must stay in step on both sides.
		/// </summary>
		public void SaveDownloadAllPermissionsInfo(AlertInfo[] alert, AlertInfo[] notifi,AnnouncementInfo[] Annou,CalendarEventsInfo[] calen,GroupPermissionInfo[] pGroup,PortalSpecificationInfo[] portal,GroupPermissionInfo[] group,StudentInfo[] student, Boolean narratives)
		{
			try
			{
                Dictionary<int, object> DownloadAllPermissionsDictionary = new Dictionary<int, object>();
                DownloadAllPermissionsDictionary.Add(1, alert);
                DownloadAllPermissionsDictionary.Add(2, notifi);
                DownloadAllPermissionsDictionary.Add(3, Annou);
                DownloadAllPermissionsDictionary.Add(4, calen);
                DownloadAllPermissionsDictionary.Add(5, pGroup);
                DownloadAllPermissionsDictionary.Add(6, portal);
                DownloadAllPermissionsDictionary.Add(7, group);
                DownloadAllPermissionsDictionary.Add(8, student);
                DownloadAllPermissionsDictionary.Add(9, narratives);

                ISharedPreferencesEditor edit = prefs.Edit();
                edit.PutString("DownloadAllPermissionsInfoSP", JsonConvert.SerializeObject(DownloadAllPermissionsDictionary));
                edit.Commit();
			}
			catch (Exception e)
			{
                reusables.generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Returns true when the cache cannot be used, either because one of the three keys is
		/// missing or because anything below throws; false means the shared state was restored.
		/// </summary>
		public Boolean UpdateUserDeatailsInfo()
		{
			try
			{
				bool networkingIssue = false;

                // Only null is tested, so keys set to an empty string by clearDataOnLogout pass
                // this check and their outcome rests on the deserialization below and the catch.
                if (prefs != null && prefs.GetString("UserDeatailsInfoSP", null) != null && prefs.GetString("SchoolInfoSP", null) != null && prefs.GetString("DownloadAllPermissionsInfoSP", null) != null)
				{
                    CyteRix.cyteRix().userDetailsInfo = new UserDetailsInfo();
                    CyteRix.cyteRix().userDetailsInfo = JsonConvert.DeserializeObject<UserDetailsInfo>(prefs.GetString("UserDeatailsInfoSP", null));

                    // The mobile context is applied only when one was stored; otherwise the
                    // current context is left as it is.
                    if (CyteRix.cyteRix().userDetailsInfo.UserDetails.MobileContext != null)
					{
                        CyteRix.cyteRix().initializeContext(CyteRix.cyteRix().userDetailsInfo.UserDetails.MobileContext);
                        CyteRix.mobileContext = CyteRix.cyteRix().userDetailsInfo.UserDetails.MobileContext;
					}

                    CyteRix.cyteRix().schoolInfo = new SchoolInfo();
                    CyteRix.cyteRix().schoolInfo = JsonConvert.DeserializeObject<SchoolInfo>(prefs.GetString("SchoolInfoSP", null));

                    CyteRix.cyteRix().loginPageSpecification = new LoginPageSpecificationInfo();
                    // A missing flag reads as false.
                    CyteRix.cyteRix().loginPageSpecification.checkuserIsInGroup = prefs.GetBoolean("loginPageSpecInfoSP",false);


                    CyteRix.cyteRix().restrictionListInfo = new ReportCardAndScorePermissionInfo();

                    // Deserializing into object values makes Json.NET return JArray for the saved
                    // arrays and a boxed bool for key 9, which is what the casts below rely on.
                    Dictionary<int, object> DownloadAllPermissionsDictionary = JsonConvert.DeserializeObject<Dictionary<int, object>>(prefs.GetString("DownloadAllPermissionsInfoSP", null));

                    // Empty arrays are set first: if a later cast or ToObject throws, fields not
                    // yet reached stay empty while earlier ones keep their restored data.
                    CyteRix.cyteRix().alerts = new AlertInfo[0];
                    CyteRix.cyteRix().notifications = new AlertInfo[0];
                    CyteRix.cyteRix().announcements = new AnnouncementInfo[0];
                    CyteRix.cyteRix().calendarEvents = new CalendarEventsInfo[0];
                    CyteRix.cyteRix().portalAdminUserInfo = new GroupPermissionInfo[0];
                    CyteRix.cyteRix().portalSpecInfo = new PortalSpecificationInfo[0];
                    CyteRix.cyteRix().DashBoardInfo = new GroupPermissionInfo[0];
                    CyteRix.cyteRix().students = new StudentInfo[0];

                    // An array saved as null comes back as a null JArray; calling ToObject on it
                    // throws, and the catch returns true.
                    JArray data1 = (JArray)DownloadAllPermissionsDictionary[1];
                    CyteRix.cyteRix().alerts = data1.ToObject<AlertInfo[]>();

                    JArray data2 = (JArray)DownloadAllPermissionsDictionary[2];
                    CyteRix.cyteRix().notifications = data2.ToObject<AlertInfo[]>();

                    JArray data3 = (JArray)DownloadAllPermissionsDictionary[3];
                    CyteRix.cyteRix().announcements = data3.ToObject<AnnouncementInfo[]>();

                    JArray data4 = (JArray)DownloadAllPermissionsDictionary[4];
                    CyteRix.cyteRix().calendarEvents = data4.ToObject<CalendarEventsInfo[]>();

                    JArray data5 = (JArray)DownloadAllPermissionsDictionary[5];
                    CyteRix.cyteRix().portalAdminUserInfo = data5.ToObject<GroupPermissionInfo[]>();

                    JArray data6 = (JArray)DownloadAllPermissionsDictionary[6];
                    CyteRix.cyteRix().portalSpecInfo = data6.ToObject<PortalSpecificationInfo[]>();

                    JArray data7 = (JArray)DownloadAllPermissionsDictionary[7];
                    CyteRix.cyteRix().DashBoardInfo = data7.ToObject<GroupPermissionInfo[]>();

                    JArray data8 = (JArray)DownloadAllPermissionsDictionary[8];
                    CyteRix.cyteRix().students = data8.ToObject<StudentInfo[]>();

                    CyteRix.cyteRix().narrativesTabPermission = (Boolean)DownloadAllPermissionsDictionary[9];
				}
				else
				{
					networkingIssue = true;
				}

				return networkingIssue;
			}
			catch (Exception e)
			{
                reusables.generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);

				return true;
			}
		}

		/// <summary>
		/// Returns one GUID per user name, creating and storing it the first time. Names are
		/// trimmed and lowercased, so ' ABC ' and 'abc' share one entry. A null userName or any
		/// failure returns null.
		/// </summary>
		public string GetGUIDForUser(string userName)
		{
			try
			{
                string userGUID = null;
                Dictionary<string, string> dicGUIDForUsrNm = null;

                if (!string.IsNullOrEmpty(prefs.GetString("UserGuidUDKey", "")))
				{
                    dicGUIDForUsrNm = JsonConvert.DeserializeObject<Dictionary<string, string>>(prefs.GetString("UserGuidUDKey", ""));
				}

                if (dicGUIDForUsrNm != null && dicGUIDForUsrNm.Any() && dicGUIDForUsrNm.ContainsKey(userName.Trim().ToLower()) && !string.IsNullOrEmpty(dicGUIDForUsrNm[userName.Trim().ToLower()]))
                {
                    userGUID = dicGUIDForUsrNm[userName.Trim().ToLower()];
                }
                else
                {
                    userGUID = Guid.NewGuid().ToString();

                    if (dicGUIDForUsrNm == null)
                    {
                        dicGUIDForUsrNm = new Dictionary<string, string>() { { userName.Trim().ToLower(), userGUID } };
                    }
                    else
                    {
                        // If the key already exists with an empty value, Add throws for the
                        // duplicate key and the catch returns null.
                        dicGUIDForUsrNm.Add(userName.Trim().ToLower(), userGUID);
                    }

                    // The whole map is serialized again and overwrites the previous value.
                    ISharedPreferencesEditor edit = prefs.Edit();
                    edit.PutString("UserGuidUDKey", JsonConvert.SerializeObject(dicGUIDForUsrNm));
                    edit.Commit();
				}

				return userGUID;
			}
			catch (Exception e)
			{
                reusables.generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);

				return null;
			}
		}

		/// <summary>
		/// The token is always written, even when null; the other three values are written only
		/// when non-null, so passing null keeps what was stored before.
		/// </summary>
		public void SaveAuthenticationToken(string userAuthToken, string permissionTimestamp, string restrictionTimestamp, string deviceName)
		{
			try
			{
                ISharedPreferencesEditor edit = prefs.Edit();
                edit.PutString("UserAuthTokenSP", userAuthToken);

                if (deviceName != null)
				{
                    edit.PutString("DeviceNameUDKey", deviceName);
				}

				if (permissionTimestamp != null)
				{
                    edit.PutString("UserPermissionTimestampSP", permissionTimestamp);
				}

				if (restrictionTimestamp != null)
				{
                    edit.PutString("UserRestrictionTimestampSP", restrictionTimestamp);
				}

                edit.Commit();
			}
			catch (Exception e)
			{
                reusables.generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Session keys become empty strings and the timestamps are set to null, which Android
		/// treats as removing them. UserGuidUDKey is left untouched, so each user keeps the same
		/// GUID across logouts.
		/// </summary>
		public void clearDataOnLogout()
		{
			try
			{
                ISharedPreferencesEditor edit = prefs.Edit();
                edit.PutString("UserDeatailsInfoSP", "");
                edit.PutString("SchoolInfoSP", "");
                edit.PutString("DownloadAllPermissionsInfoSP", "");
                edit.PutString("UserAuthTokenSP", "");
                edit.PutString("UserPermissionTimestampSP", null);
                edit.PutString("UserRestrictionTimestampSP", null);
                edit.PutString("DeviceNameUDKey", "");
                edit.Commit();

                // Also clears the in-memory token permissions and resets the push notification
                // flag.
                CyteRix.cyteRix().userAuthTokenPermissions = null;
                reusables.nonKeepMeForPushNotification = false;
			}
			catch (Exception e)
			{
                reusables.generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);
			}
		}
    }
}
