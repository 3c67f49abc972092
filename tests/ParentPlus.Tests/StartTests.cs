/*
 * Checks that the app first shows the sign-in screen, with its Login button and keepmeloggedin
 * box.
 */
using Xunit;

namespace ParentPlus.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void LauncherOpensSignInScreen()
        {
            Assert.Contains("== LoginActivity_MIS ==", Screen);
            Assert.Contains("loginBtn Button \"Login\"", Screen);
            Assert.Contains("keepmeloggedin CheckBox", Screen);
        }
    }
}
