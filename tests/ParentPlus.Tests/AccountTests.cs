using System.Linq;
using Android.StandIn;
using VelbeTix;
using Xunit;

namespace ParentPlus.Tests
{
    /// <summary>Sign in, stay signed in, locked account, log out, add a school, forgot password, fingerprint, switch school.</summary>
    public class AccountTests : AppTest
    {
        /// <summary>
        /// Passes only when HomeActivity is on top and every given child name appears in the dump;
        /// with no names it checks just the screen.
        /// </summary>
        void Home(params string[] children)
        {
            Assert.Contains("== HomeActivity ==", Screen);
            foreach (var child in children)
            {
                // The dump quotes text values, so matching the quoted name only accepts a view
                // whose whole text is that name, not a longer text that contains it.
                Assert.Contains("\"" + child + "\"", Screen);
            }
        }

        /// <summary>
        /// The fingerprint offer on Home is skipped first, before the menu button is tapped; group
        /// is an index into the drawer's expandable list, where 2 leads to the school picker in
        /// SwitchSchool.
        /// </summary>
        void OpenDrawerItem(int group)
        {
            Phone.Tap("tv_skip");
            Phone.Tap("btn_menuopen");
            Phone.Group("nav_expandableList", group);
        }

        // Sign in, stay signed in, locked account, log out

        [Fact]
        public void SignInOpensHomeWithChildren()
        {
            Phone.Item("spinner", 0);
            SignIn("parent1", "secret1");
            // The sign-in screen is still on top because the licence check held back its
            // completion; PassLicence with the Login tag delivers it and Home follows.
            Assert.Contains("== LoginActivity_MIS ==", Screen);
            Assert.False(CyteRix.mobileContext.ParentMobileAppLicense);
            PassLicence(ServiceTag.Login);
            Home("Emma", "Liam");
        }

        [Fact]
        public void SignInFormMessages()
        {
            // The username is checked before the password, and each form error must be dismissed
            // with OK before the form is used again.
            Phone.Tap("loginBtn");
            Assert.Contains("\"Error\" \"Please Enter User Name.\"", Screen);
            Phone.Press("OK");
            Phone.Type("editUsername", "parent1");
            Phone.Tap("loginBtn");
            Assert.Contains("\"Error\" \"Please Enter Password.\"", Screen);
            Phone.Press("OK");
            // Only a filled-in form reaches the server, and the server's refusal comes back under
            // the title Alert rather than the form's Error.
            SignIn("parent1", "wrong");
            Assert.Contains("\"Alert\" \"Invalid Username or Password.\"", Screen);
        }

        [Fact]
        public void LockedAccountOpensLockPage()
        {
            // Signing in as locked1 leads straight to the lock page, with no licence step in
            // between.
            SignIn("locked1", "secret3");
            Assert.Contains("== LockAccountWebView ==", Screen);
            Assert.Contains("Your account has been locked.", Screen);
        }

        [Fact]
        public void ParentWithTwoSchoolsPicksOne()
        {
            // parent2 belongs to two schools, so sign-in stops at the school picker, which lists
            // both by name.
            SignIn("parent2", "secret2");
            Assert.Contains("== LoginToActivity ==", Screen);
            Assert.Contains("\"TORMETO Upper\"", Screen);
            Assert.Contains("\"TORMETO Lower\"", Screen);
        }

        [Fact]
        public void KeepMeSignedInSkipsSignInUntilLogout()
        {
            // Keep-me-logged-in is ticked before signing in, so sign-in saves a session; after the
            // restart the server holds exactly one token row for parent1.
            Phone.Check("keepmeloggedin");
            SignInBehindLicence("parent1", "secret1");
            // With a saved session the restart opens the splash screen instead of the sign-in
            // form, and it also waits on the licence check.
            RestartApp();
            Assert.Contains("== SplashScreenActivity_MIS ==", Screen);
            Assert.Single(Server.State.Rows("Tokens", "UserLoginID", "parent1"));
            PassLicence(ServiceTag.Login);
            Home("Emma", "Liam");
            Phone.Tap("tv_skip");
            // Back on Home asks to log out; after Yes, a further restart lands on the sign-in
            // form, so logging out also discarded the saved session.
            Phone.Back();
            Assert.Contains("\"Logout\" \"Do you want to logout?\"", Screen);
            Phone.Press("Yes");
            Assert.Contains("== LoginActivity_MIS ==", Screen);
            RestartApp();
            Assert.Contains("== LoginActivity_MIS ==", Screen);
        }

        [Fact]
        public void SavedSessionOfChangedPasswordGoesToSignIn()
        {
            Phone.Check("keepmeloggedin");
            SignInBehindLicence("parent1", "secret1");
            // The password is changed straight in the server's Users table, so the saved session
            // no longer matches; on restart the app reports the change and goes to the sign-in
            // form.
            Server.State.Row("Users", "UserLoginID", "parent1")["Password"] = "changed1";
            RestartApp();
            Assert.Contains("Your password has been changed. Please log in again.", Screen);
            Phone.Press("OK");
            Assert.Contains("== LoginActivity_MIS ==", Screen);
        }

        // Add a school, forgot password

        [Fact]
        public void AddSchoolFromLockPage()
        {
            // Closing the lock page opens Add School; an empty name, an unknown name and TORMETO
            // Lower all give an Alert here.
            SignIn("locked1", "secret3");
            Phone.Tap("img_close");
            Assert.Contains("== AddSchoolActivity ==", Screen);
            Phone.Tap("btnAddSchool");
            Assert.Contains("\"Alert\" \"Please enter your School Name\"", Screen);
            Phone.Press("OK");
            Phone.Type("txtSchoolName", "Nowhere High");
            Phone.Tap("btnAddSchool");
            Assert.Contains("\"Alert\" \"Invalid School Name.\"", Screen);
            Phone.Press("OK");
            Phone.Type("txtSchoolName", "TORMETO Lower");
            Phone.Tap("btnAddSchool");
            Assert.Contains("\"Alert\" \"Invalid School Name.\"", Screen);
            Phone.Press("OK");
            // The refused answer is not stored; the test asks the server for it, as the screen did.
            CyteRix.mobileContext = new UserService().ParseSchoolString("TORMETO Lower", "SCHOOL_STRING_KEY_PLACEHOLDER");
            // With the school context set from the server's answer, the Register completion brings
            // back the sign-in form; a new sign-in then shows TORMETO Lower after the lock page is
            // closed.
            PassLicence(ServiceTag.Register);
            Assert.Contains("== LoginActivity_MIS ==", Screen);
            SignIn("locked1", "secret3");
            Phone.Tap("img_close");
            Assert.Contains("\"TORMETO Lower\"", Screen);
        }

        [Fact]
        public void ForgotPasswordAnswers()
        {
            // Three usernames cover three answers: an unknown user, a user without an email
            // address and a user with one.
            Phone.Tap("forgotPwd");
            Assert.Contains("== ForgotActivity ==", Screen);
            Phone.Type("txtForgotUsername", "nobody");
            Phone.Tap("btnForgotSubmit");
            Assert.Contains("\"Alert\" \"Invalid User Name\"", Screen);
            Phone.Press("OK");
            Phone.Type("txtForgotUsername", "noemail1");
            Phone.Tap("btnForgotSubmit");
            Assert.Contains("cannot be E-Mailed as you do not have an E-Mail Address", Screen);
            Phone.Press("OK");
            // Checked before the valid request, so the Single below proves that parent1's request
            // wrote exactly one reset row, addressed to that account's email.
            Assert.Empty(Server.State.Rows("PasswordResets"));
            Phone.Type("txtForgotUsername", "parent1");
            Phone.Tap("btnForgotSubmit");
            Assert.Contains("An E-Mail with further instructions to reset your password has been sent", Screen);
            Assert.Equal("pat.parker@example.org", (string)Server.State.Rows("PasswordResets").Single()["Email"]);
        }

        // Fingerprint sign-in and the login-mode setting

        [Fact]
        public void LoginModeIsSavedAndShownAgain()
        {
            // Settings shows the current login mode, App Password at first; each choice made on
            // the mode page shows up in the label after img_back and stays checked when the page
            // is reopened.
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("tv_skip");
            Phone.Tap("btn_menuopen");
            Phone.Tap("mnu_settings");
            Assert.Contains("tv_choosenPSD TextView \"App Password\"", Screen);
            Phone.Tap("appLogin_LL");
            Assert.Contains("rb_AppPassword RadioButton [x]", Screen);
            Phone.Check("rb_Fingerprint");
            Phone.Tap("img_back");
            Assert.Contains("tv_choosenPSD TextView \"Fingerprint\"", Screen);
            Phone.Tap("appLogin_LL");
            Assert.Contains("rb_Fingerprint RadioButton [x]", Screen);
            Phone.Check("rb_KeepMe");
            Phone.Tap("img_back");
            Assert.Contains("tv_choosenPSD TextView \"Keep Me Logged In\"", Screen);
        }

        [Fact]
        public void FingerprintModeNeedsAnEnrolledFinger()
        {
            // FingerprintsEnrolled is static device state; the finally block sets it back to true
            // so later tests have an enrolled finger even when an assertion here fails.
            Device.FingerprintsEnrolled = false;
            try
            {
                SignInBehindLicence("parent1", "secret1");
                // Both ways of turning fingerprint on, the offer on Home and the radio button in
                // settings, give the same refusal.
                Phone.Tap("ll_EnableFingerPrint");
                Assert.Contains("\"Unsuccessful\" \"You have not enabled Fingerprint on your phone.", Screen);
                Phone.Press("OK");
                Phone.Tap("btn_menuopen");
                Phone.Tap("mnu_settings");
                Phone.Tap("appLogin_LL");
                Phone.Check("rb_Fingerprint");
                Assert.Contains("\"Unsuccessful\" \"You have not enabled Fingerprint on your phone.", Screen);
            }
            finally
            {
                Device.FingerprintsEnrolled = true;
            }
        }

        [Fact]
        public void FingerprintSignIn()
        {
            SignInBehindLicence("parent1", "secret1");
            // Enabling fingerprint from the Home offer makes the next start ask for a finger
            // instead of showing the form.
            Phone.Tap("ll_EnableFingerPrint");
            Assert.Contains("\"Success\" \"Fingerprint login has been enabled.\"", Screen);
            Phone.Press("OK");
            RestartApp();
            Assert.Contains("Use your fingerprint to access", Screen);
            // A wrong finger leaves the prompt up with a retry message; the right one signs in,
            // stops at the licence check like a password sign-in, and is resumed with the
            // BiometricLogin tag.
            Phone.Finger(false);
            Assert.Contains("\"Fingerprint not recognized. Try again.\"", Screen);
            Phone.Finger(true);
            Assert.False(CyteRix.mobileContext.ParentMobileAppLicense);
            PassLicence(ServiceTag.BiometricLogin);
            Home("Emma", "Liam");
        }

        [Fact]
        public void FingerprintWithChangedPasswordGoesToAddSchool()
        {
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("ll_EnableFingerPrint");
            Phone.Press("OK");
            // The password is changed after fingerprint is enabled; the fingerprint sign-in then
            // alerts and opens Add School, unlike a saved session, which goes to the sign-in form.
            Server.State.Row("Users", "UserLoginID", "parent1")["Password"] = "changed1";
            RestartApp();
            Phone.Finger(true);
            Assert.Contains("\"Alert\" \"Your password has been changed. Please log in with your new password.\"", Screen);
            Phone.Press("OK");
            Assert.Contains("== AddSchoolActivity ==", Screen);
        }

        [Fact]
        public void TouchingTheFormWarnsFingerprintWillBeDisabled()
        {
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("ll_EnableFingerPrint");
            Phone.Press("OK");
            RestartApp();
            // Cancelling the prompt shows the form; choosing spinner entry 1 warns that
            // fingerprint will be turned off, and CONTINUE leaves the form with its
            // keep-me-logged-in box.
            Phone.Tap("tv_cancel");
            Phone.Item("spinner", 1);
            Assert.Contains("\"Fingerprint Login Will Be Disabled\"", Screen);
            Phone.Press("CONTINUE");
            Assert.Contains("keepmeloggedin CheckBox", Screen);
        }

        // Switch school

        [Fact]
        public void SwitchSchool()
        {
            // Each school pick waits on the licence check and is resumed with groupsPermission;
            // the first school shows only Olivia and the second only Noah.
            SignIn("parent2", "secret2");
            Phone.Item("GridViewSwitchSchools", 0);
            PassLicence(ServiceTag.groupsPermission);
            Home("Olivia");
            Assert.DoesNotContain("Noah", Screen);
            OpenDrawerItem(2);
            Assert.Contains("== LoginToActivity ==", Screen);
            Phone.Item("GridViewSwitchSchools", 1);
            PassLicence(ServiceTag.groupsPermission);
            Phone.Tap("tv_start");
            Assert.Contains("Noah", Screen);
            Assert.DoesNotContain("Olivia", Screen);
        }

        [Fact]
        public void SwitchSchoolFailureAndBack()
        {
            SignIn("parent2", "secret2");
            // Removing the Accounts row 601 before the second school is picked makes the switch
            // fail with a message naming that school; Back from the picker then offers logout, as
            // it does on Home.
            Server.State.Row("Accounts", "APRecordID", 601).Remove();
            Phone.Item("GridViewSwitchSchools", 1);
            Assert.Contains("\"Sorry!\" \"Encountered a problem while switching to TORMETO Lower. Please select a school to continue.\"", Screen);
            Phone.Press("OK");
            Phone.Back();
            Assert.Contains("\"Logout\" \"Do you want to logout?\"", Screen);
            Phone.Press("Yes");
            Assert.Contains("== LoginActivity_MIS ==", Screen);
        }
    }
}
