/*
 * Exercises the push-notification switch in Settings against the server's PushRegistrations rows.
 * Registrations reads those rows as "user@school handle" strings, such as "parent1@pcaupper "
 * followed by the handle. OpenSettings signs in parent1 and opens Settings from the drawer. The
 * long test turns the switch off and on across a second sign-in; the others cover a school without
 * push and a phone with notifications turned off.
 */
using System.Linq;
using Android.App;
using Android.StandIn;
using Xunit;

namespace ParentPlus.Tests
{
    public class SettingsTests : AppTest
    {
        const string SwitchOn = "enablenotification_switch Switch [x]";
        const string SwitchOff = "enablenotification_switch Switch [ ]";

        string[] Registrations()
        {
            // ToArray runs inside the lock. Select is lazy, so without ToArray the rows would be
            // read after the lock on Server.State was released.
            lock (Server.State)
            {
                return Server.State.Rows("PushRegistrations").Select(r => r["UserName"] + "@" + r["SchoolCode"] + " " + r["Handle"]).ToArray();
            }
        }

        void OpenSettings()
        {
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("tv_skip");
            Phone.Tap("btn_menuopen");
            Phone.Tap("mnu_settings");
        }

        [Fact]
        public void PushSwitchShowsRegistrationAndTurnsItOffAndOn()
        {
            SignInBehindLicence("parent1", "secret1");
            // The test waits through Until for exactly one row and a stored PushNotifyPref of true
            // before asserting anything.
            Until(() => Registrations().Length == 1 && Application.Context.GetSharedPreferences("SharedPreferencesData", Android.Content.FileCreationMode.Private).GetBoolean("PushNotifyPref", false));
            Assert.StartsWith("parent1@pcaupper ", Registrations()[0]);
            Assert.Contains(":APA91b", Registrations()[0]);
            Phone.Tap("tv_skip");
            Phone.Tap("btn_menuopen");
            Phone.Tap("mnu_settings");
            Assert.Contains(SwitchOn, Screen);

            // Checking the switch turns it off here, and its row must then be gone from the
            // server.
            Phone.Check("enablenotification_switch");
            Until(() => Screen.Contains(SwitchOff));
            Assert.Empty(Registrations());

            // Two Back presses and Yes leave the app. The second sign-in, without tv_skip, must
            // still find the switch off and no row.
            Phone.Back();
            Phone.Back();
            Phone.Press("Yes");
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("btn_menuopen");
            Phone.Tap("mnu_settings");
            Until(() => Screen.Contains(SwitchOff));
            Assert.Empty(Registrations());

            Phone.Check("enablenotification_switch");
            Until(() => Screen.Contains(SwitchOn));
            // Assert.Single also fails on duplicates, so turning the switch back on must leave
            // exactly one row.
            Assert.StartsWith("parent1@pcaupper ", Assert.Single(Registrations()));
            Phone.Back();
            Assert.Equal("HomeActivity", Phone.Top.GetType().Name);
        }

        [Fact]
        public void SchoolWithoutPushDisablesSwitch()
        {
            // With PushNotifications false for the school, the switch stays off and tv_disable is
            // shown.
            Server.State.Row("Schools", "SchoolCode", "pcaupper")["PushNotifications"] = false;
            OpenSettings();
            var screen = Screen;
            Assert.Contains(SwitchOff, screen);
            Assert.Contains("tv_disable TextView", screen);
        }

        [Fact]
        public void NotificationsOffOnPhoneRefusesToRegister()
        {
            // Enabled is set through the type name, so it is shared by all tests. The finally
            // block restores it even when an assertion throws.
            NotificationManager.Enabled = false;
            try
            {
                OpenSettings();
                Assert.Contains(SwitchOff, Screen);
                Phone.Check("enablenotification_switch");
                Assert.Contains("You have not allowed Push Notifications for ParentPlus. Please enable this from your phone’s settings.", Screen);
                Phone.Press("Ok");
                Assert.DoesNotContain("You have not allowed", Screen);
                Assert.Contains(SwitchOff, Screen);
                // Pressing Ok must close the dialog without leaving loading_Settings or any row
                // behind, and with the switch still off.
                Assert.DoesNotContain("loading_Settings", Screen);
                Assert.Empty(Registrations());
            }
            finally
            {
                NotificationManager.Enabled = true;
            }
        }
    }
}
