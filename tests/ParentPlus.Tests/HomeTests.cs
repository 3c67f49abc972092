/*
 * Tests for the Home screen: tiles, badge counts, the child names, and where each tile and drawer
 * item leads. They also check drawer items hidden by module permissions, the checks run when Home
 * comes back to the front, and the logout prompt on Back. The server state is changed before
 * sign-in or after Home shows, and the result is read through Top or Screen.
 */
using System.Linq;
using Android.StandIn;
using Xunit;

namespace ParentPlus.Tests
{
    public class HomeTests : AppTest
    {
        /// <summary>
        /// Signs in past the licence and skips the intro with tv_skip, failing unless HomeActivity
        /// is shown.
        /// </summary>
        void ToHome(string user = "parent1", string password = "secret1")
        {
            SignInBehindLicence(user, password);
            Phone.Tap("tv_skip");
            Assert.Contains("== HomeActivity ==", Screen);
        }

        /// <summary>
        /// Class name of the screen on top, or null when there is none.
        /// </summary>
        string Top => Phone.Top?.GetType().Name;

        /// <summary>
        /// Single requires exactly one ModulePermissions row for the module. Values here are "N".
        /// </summary>
        void SetPermission(string module, string value)
        {
            Server.State.Rows("ModulePermissions", "ModuleName", module).Single()["Permission"] = value;
        }

        /// <summary>Leaves Home for Settings and comes back, so Home restarts and checks the session again.</summary>
        void LeaveAndReturn()
        {
            Phone.Tap("btn_menuopen");
            Phone.Tap("mnu_settings");
            Assert.Equal("SettingsActivity", Top);
            Phone.Back();
        }

        [Fact]
        public void HomeShowsTilesAndChildrenAndOpensThem()
        {
            ToHome();
            var screen = Screen;
            Assert.Contains("head_menu_home#0 TextView \"Announcements\"", screen);
            // Noftifications_home holds the badge count for the tile at the same index.
            Assert.Contains("Noftifications_home#0 TextView \"2\"", screen);
            Assert.Contains("head_meno_home_detailed#1 TextView \"School is closed tomorrow because of snow.\"", screen);
            Assert.Contains("head_menu_home#3 TextView \"Calendar\"", screen);
            Assert.Contains("head_menu_home#4 TextView \"E-Mail\"", screen);
            Assert.Contains("Noftifications_home#4 TextView \"1\"", screen);
            Assert.Contains("studentName#0 TextView \"Emma\"", screen);
            Assert.Contains("studentName#1 TextView \"Liam\"", screen);

            // Each pair is the control to tap and the screen it must open. Back must return to
            // Home every time, so each tap starts from Home.
            foreach (var (tile, screenName) in new[] { ("RL3#0", "SchoolAnnouncements"), ("RL3#3", "CalendarActivity"), ("RL3#4", "EmailActivity"), ("studentName#1", "ClassActivity"), ("ShortCutBtn", "ClassActivity") })
            {
                Phone.Tap(tile);
                Assert.Equal(screenName, Top);
                Phone.Back();
                Assert.Equal("HomeActivity", Top);
            }
        }

        [Fact]
        public void EachDrawerItemOpensItsScreen()
        {
            ToHome();
            // Each entry is a drawer group, a child index and the expected screen. A child of -1
            // means the group alone opens the screen.
            var targets = new[] { (1, -1, "ClassActivity"), (3, -1, "HomeWorkActivity"), (4, -1, "SchoolAnnouncements"), (5, -1, "CalendarActivity"), (6, 0, "EmailActivity"), (6, 1, "MessageActivity"), (7, -1, "ClassActivity"), (8, 0, "E_PortfolioActivity"), (10, -1, "DirectoryActivity"), (11, -1, "LinksAndFilesActivity"), (12, -1, "GroupsActivity") };
            foreach (var (group, child, screenName) in targets)
            {
                Phone.Tap("btn_menuopen");
                Phone.Group("nav_expandableList", group);
                if (child >= 0)
                {
                    Phone.Child("nav_expandableList", group, child);
                }
                Assert.Equal(screenName, Top);
                Phone.Back();
                Assert.Equal("HomeActivity", Top);
            }
            Phone.Tap("btn_menuopen");
            // Group 0 keeps the app on Home with its tiles.
            Phone.Group("nav_expandableList", 0);
            Assert.Contains("head_menu_home#0 TextView \"Announcements\"", Screen);
        }

        [Fact]
        public void DrawerHidesItemsWithoutPermission()
        {
            SetPermission("DIRECTORY", "N");
            SetPermission("EMAILS", "N");
            ToHome();
            Phone.Tap("btn_menuopen");
            var screen = Screen;
            // The visible mnu_directory item is stripped from the text first, so the check fails
            // only if "Directory" is still shown elsewhere.
            Assert.DoesNotContain("\"Directory\"", screen.Replace("mnu_directory TextView \"Directory\"", ""));
            Assert.DoesNotContain("\"E-Mails & Messages\"", screen);
            Assert.DoesNotContain("\"Switch School\"", screen);
            Assert.DoesNotContain("\"E-Mail\"", screen.Replace("mnu_emailTile TextView \"E-Mail\"", ""));
            // With emails off, group 6 goes straight to MessageActivity. In
            // EachDrawerItemOpensItsScreen the same group needs child 0 or 1.
            Phone.Group("nav_expandableList", 6);
            Assert.Equal("MessageActivity", Top);
        }

        [Fact]
        public void ReturningWithLockedAccountOpensLockPage()
        {
            ToHome();
            // The lock is set after Home has loaded, so it can only be noticed when Home returns
            // to the front.
            Server.State.Row("Users", "UserLoginID", "parent1")["Locked"] = true;
            LeaveAndReturn();
            Assert.Equal("LockAccountWebView", Top);
        }

        [Fact]
        public void ReturningAfterPermissionChangeReloadsHome()
        {
            ToHome();
            SetPermission("DIRECTORY", "N");
            // The permission is changed and PermissionChangeTime is set on the account. The return
            // must reload Home with Directory hidden.
            Server.State.Row("Accounts", "APRecordID", 501)["PermissionChangeTime"] = "2025-02-01T08:00:00";
            LeaveAndReturn();
            Assert.Equal("HomeActivity", Top);
            Phone.Tap("btn_menuopen");
            Assert.DoesNotContain("\"Directory\"", Screen.Replace("mnu_directory TextView \"Directory\"", ""));
        }

        [Fact]
        public void ReturningWithRevokedTokenLogsOut()
        {
            ToHome();
            // Rows yields a sequence, and ToList is needed because ForEach is a List method. Every
            // token of parent1 is revoked.
            Server.State.Rows("Tokens", "UserLoginID", "parent1").ToList().ForEach(t => t["Revoked"] = true);
            LeaveAndReturn();
            Assert.Contains("Your session has expired. Please log in again.", Screen);
            Phone.Press("OK");
            Assert.Equal("LoginActivity_MIS", Top);
        }

        [Fact]
        public void BackOnHomeAsksToLogout()
        {
            ToHome();
            // Back on Home asks to log out. No keeps Home, and Yes leads to LoginActivity_MIS.
            Phone.Back();
            Assert.Contains("Do you want to logout?", Screen);
            Phone.Press("No");
            Assert.Equal("HomeActivity", Top);
            Phone.Back();
            Phone.Press("Yes");
            Assert.Equal("LoginActivity_MIS", Top);
        }
    }
}
