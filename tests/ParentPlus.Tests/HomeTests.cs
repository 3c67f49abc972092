using Android.StandIn;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace ParentPlus.Tests
{
    public class HomeTests : AppTest
    {
        readonly ITestOutputHelper output;

        public HomeTests(ITestOutputHelper output)
        {
            this.output = output;
        }

        [Fact]
        public void Explore()
        {
            System.AppDomain.CurrentDomain.FirstChanceException += (o, e) => System.IO.File.AppendAllText("/tmp/home/fce.txt", e.Exception.GetType().Name + ": " + e.Exception.Message + "\n" + new System.Diagnostics.StackTrace(1, false).ToString().Split('\n').Take(12).Aggregate("", (a, b) => a + b + "\n") + "\n");
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("tv_skip");
            var log = new System.Text.StringBuilder();
            foreach (var g in new[] { 1, 3, 4, 5, 7, 10, 11, 12, 6, 8 })
            {
                Phone.Tap("btn_menuopen");
                Phone.Group("nav_expandableList", g);
                if (g == 6 || g == 8)
                {
                    Phone.Child("nav_expandableList", g, 0);
                }
                log.AppendLine(g + " -> " + Phone.Top?.GetType().Name + " " + string.Join(" | ", Phone.Errors));
                Phone.Back();
                log.AppendLine("   back -> " + Phone.Top?.GetType().Name + " " + string.Join(" | ", Phone.Errors));
                if (Phone.Top?.GetType().Name != "HomeActivity") { log.AppendLine(Screen); break; }
            }
            System.IO.File.WriteAllText("/tmp/home/screen.txt", log.ToString());
        }
    }
}
