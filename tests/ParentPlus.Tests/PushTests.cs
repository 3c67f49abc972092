/*
 * Drives push notifications through to the screen each one opens. Push builds a payload for
 * parent1 at pcaupper with a category and id. Open signs in with keepmeloggedin checked, posts the
 * push, checks the notification text, taps it, passes the licence and returns the resulting
 * Screen. The last test stops the app and resets two reusables flags first, so the push arrives
 * with no saved session.
 */
using System.Collections.Generic;
using Android.StandIn;
using ParentPlus_Android;
using VelbeTix;
using Xunit;

namespace ParentPlus.Tests
{
    public class PushTests : AppTest
    {
        static void Push(string category, string id)
        {
            // title and message both come from category, so Push("Email", "1") gives "New Email"
            // and "You have a new Email", the strings Open expects in the notification line.
            Phone.Push(new Dictionary<string, string> { ["pushId"] = id, ["userName"] = "parent1", ["schoolCode"] = "pcaupper", ["catType"] = category, ["badge"] = "1", ["title"] = "New " + category, ["message"] = "You have a new " + category });
        }

        /// <summary>Signs in with "keep me signed in", receives a push and opens it; the saved session is checked behind the licence.</summary>
        string Open(string category, string id)
        {
            Phone.Check("keepmeloggedin");
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("tv_skip");
            Push(category, id);
            Assert.Contains("-- notification 0: New " + category + ": You have a new " + category, Screen);
            Phone.Notification(0);
            // Opening the notification goes through MainActivity first. The licence then has to be
            // passed under ServiceTag.Login before the target screen appears.
            Assert.Equal("MainActivity", Phone.Top.GetType().Name);
            PassLicence(ServiceTag.Login);
            // Screen is read once here and returned, so the tests assert on that one string.
            return Screen;
        }

        [Fact]
        public void MessagePushOpensTheMessage()
        {
            var screen = Open("Message", "1");
            Assert.Contains("== MessageActivity ==", screen);
            Assert.Contains("detail_subject TextView \"Great quiz result\"", screen);
            // The notification must be cleared once it has been opened.
            Assert.DoesNotContain("-- notification", screen);
        }

        [Fact]
        public void AttendancePushOpensTheChildsAttendance()
        {
            var screen = Open("Attendance", "1001");
            Assert.Contains("== ClassActivity ==", screen);
            Assert.Contains("\"Absent - Excused\"", screen);
        }

        [Fact]
        public void EmailPushOpensTheEmail()
        {
            var screen = Open("Email", "1");
            Assert.Contains("== EmailActivity ==", screen);
            Assert.Contains("Subject TextView \"Algebra II progress\"", screen);
        }

        [Fact]
        public void PushWithoutPermissionStaysOnHome()
        {
            // With the MESSAGES permission set to N, the message push must leave the app on Home
            // with the permission message.
            Server.State.Row("ModulePermissions", "ModuleName", "MESSAGES")["Permission"] = "N";
            var screen = Open("Message", "1");
            Assert.Contains("== HomeActivity ==", screen);
            Assert.Contains("You don't have sufficient permission to view Messages. Please contact your school.", screen);
        }

        [Fact]
        public void PushWithoutSavedSessionOpensSchoolSignIn()
        {
            // The app's process starts afresh, as when a push is opened after the app was closed.
            Phone.Stop();
            // Both reusables flags are set to false by hand after the stop and before the push.
            // keepmeloggedin is never checked in this test, and the notification must lead to
            // AddSchoolActivity.
            reusables.IsActivityActive = false;
            reusables.nonKeepMeForPushNotification = false;
            Push("Message", "1");
            Phone.Notification(0);
            Assert.Contains("== AddSchoolActivity ==", Screen);
        }
    }
}
