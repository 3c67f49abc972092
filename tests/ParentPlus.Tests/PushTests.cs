using System.Collections.Generic;
using Android.StandIn;
using VelbeTix;
using Xunit;

namespace ParentPlus.Tests
{
    public class PushTests : AppTest
    {
        [Fact]
        public void Explore()
        {
            System.AppDomain.CurrentDomain.FirstChanceException += (o, e) => System.IO.File.AppendAllText("/tmp/home/fce.txt", e.Exception.GetType().Name + ": " + e.Exception.Message + "\n" + new System.Diagnostics.StackTrace(1, false).ToString() + "\n");
            Phone.Check("keepmeloggedin");
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("tv_skip");
            Phone.Push(new Dictionary<string, string> { ["pushId"] = "1", ["userName"] = "parent1", ["schoolCode"] = "pcaupper", ["catType"] = "Attendance", ["badge"] = "1", ["title"] = "Attendance", ["message"] = "Emma was absent today" });
            var log = Screen;
            Phone.Notification(0);
            log += "\n----\n" + Screen;
            PassLicence(ServiceTag.Login);
            log += "\n----\n" + Screen;
            System.IO.File.WriteAllText("/tmp/home/push.txt", log);
        }
    }
}
