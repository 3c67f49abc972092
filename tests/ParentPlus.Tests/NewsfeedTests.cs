using System.Linq;
using Android.StandIn;
using Xunit;

namespace ParentPlus.Tests
{
    public class NewsfeedTests : AppTest
    {
        void Home()
        {
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("tv_skip");
        }

        [Fact]
        public void Probe()
        {
            Home();
            Phone.Tap("RL3#0");
            Phone.Tap("title_txt_gs_selectclass#1");
            System.IO.File.WriteAllText("/tmp/feed/n1.txt", Screen);
            Phone.Tap("lastcharacterids");
            System.IO.File.WriteAllText("/tmp/feed/n2.txt", Screen + string.Join("\n", Phone.Outside));
            Phone.Tap("lastcharacterids");
            System.IO.File.WriteAllText("/tmp/feed/n3.txt", Screen);
        }
    }
}
