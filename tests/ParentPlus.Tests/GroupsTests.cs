using System.IO;
using Android.StandIn;
using Xunit;

namespace ParentPlus.Tests
{
    public class GroupsTests : AppTest
    {
        [Fact]
        public void MiscProbe()
        {
            var err = new StreamWriter("/tmp/misc/err.txt") { AutoFlush = true };
            System.Console.SetError(err);
            var lines = File.ReadAllLines("/tmp/misc/cmds.txt");
            var o = new System.Text.StringBuilder();
            SignInBehindLicence(lines[0], lines[1]);
            o.AppendLine(Screen);
            for (int i = 2; i < lines.Length; i++)
            {
                o.AppendLine(">>> " + lines[i]);
                try
                {
                    Phone.Command(lines[i]);
                }
                catch (System.Exception e)
                {
                    o.AppendLine("EXC " + e.Message);
                }
                o.AppendLine(Screen);
                o.AppendLine("TOASTS: " + string.Join(" | ", Phone.Toasts) + "\nOUTSIDE: " + string.Join(" | ", Phone.Outside) + "\nERR: " + string.Join("\n", Phone.Errors));
            }
            File.WriteAllText("/tmp/misc/out.txt", o.ToString());
        }
    }
}
