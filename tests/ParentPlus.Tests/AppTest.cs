// Test helper: starts the school server stand-in and the app on the phone stand-in, one test at a time.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.StandIn;
using ParentPlus_Android;
using SchoolStandIn;
using VelbeTix;
using Xunit;

namespace ParentPlus.Tests
{
    public abstract class AppTest : IDisposable
    {
        protected readonly SchoolServer Server;
        protected readonly string DataFolder;

        protected AppTest()
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "parentplus-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("PARENTPLUS_DATA", DataFolder);
            string strings = File.ReadAllText(Path.Combine(AppFolder, "Resources", "values", "strings.xml"));
            Server = SchoolServer.Start(Regex.Match(strings, "name=\"service_url\">([^<]+)<").Groups[1].Value);
            StartApp();
        }

        static string AppFolder => Path.GetDirectoryName(typeof(reusables).Assembly.Location);

        protected void StartApp()
        {
            // A new process starts without a school context; the previous test's must not carry over.
            CyteRix.mobileContext = null;
            Phone.Start(typeof(reusables).Assembly);
        }

        protected void RestartApp()
        {
            Phone.Stop();
            StartApp();
        }

        protected string Screen => Phone.Screen();

        /// <summary>Waits (up to 10 s) for work the app runs off the UI thread with Task.Run, which the phone's idle wait does not see.</summary>
        protected static void Until(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
            {
                System.Threading.Thread.Sleep(50);
                Phone.WaitIdle();
            }
        }

        protected void SignIn(string user, string password)
        {
            Phone.Type("editUsername", user);
            Phone.Type("editPassword", password);
            Phone.Tap("loginBtn");
        }

        /// <summary>
        /// Signs in for real; the server's school has no parent app licence, so the app stops there.
        /// The test then grants the licence itself and hands the sign-in screen the completion again.
        /// </summary>
        protected void SignInBehindLicence(string user, string password)
        {
            SignIn(user, password);
            Assert.False(CyteRix.mobileContext.ParentMobileAppLicense);
            PassLicence(ServiceTag.Login);
        }

        /// <summary>Grants the licence and delivers the completion that the licence check stopped.</summary>
        protected void PassLicence(ServiceTag tag)
        {
            CyteRix.mobileContext.ParentMobileAppLicense = true;
            var screen = Phone.Top;
            Phone.RunOnUi(() => screen.GetType().GetMethod("downloadComplete").Invoke(screen, new object[] { tag }));
            Phone.WaitIdle();
        }

        /// <summary>From Home: skips the fingerprint offer, opens the drawer and taps a group (and child) of its menu.</summary>
        protected void OpenDrawer(int group, int child = -1)
        {
            Phone.Tap("tv_skip");
            Phone.Tap("btn_menuopen");
            Phone.Group("nav_expandableList", group);
            if (child >= 0)
            {
                Phone.Child("nav_expandableList", group, child);
            }
        }

        public virtual void Dispose()
        {
            Phone.Stop();
            Server.Stop();
            try
            {
                Directory.Delete(DataFolder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
