using System;
using System.IO;
using System.Linq;
using Android.StandIn;
using Xunit;

namespace ParentPlus.Tests
{
    public class ProgressTests : AppTest
    {
        [Fact]
        public void Probe()
        {
            var lines = File.ReadAllLines("/tmp/class1/script.txt");
            var log = new System.Text.StringBuilder();
            var err = new StringWriter();
            Console.SetError(err);
            Server.Log = m => Console.Error.WriteLine("[school] " + m);
            foreach (var m in Server.Unimplemented())
            {
                log.AppendLine("UNIMPL " + m);
            }
            var first = lines[0].Split(' ');
            if (first.Length > 2 && first[2] == "school")
            {
                SignIn(first[0], first[1]);
                Phone.Item("GridViewSwitchSchools", int.Parse(first[3]));
                PassLicence(VelbeTix.ServiceTag.groupsPermission);
            }
            else if (first.Length > 2)
            {
                SignIn(first[0], first[1]);
            }
            else
            {
                SignInBehindLicence(first[0], first[1]);
            }
            log.AppendLine(Screen + "\nERR:" + string.Join("\n", Phone.Errors));
            foreach (var l in lines.Skip(1))
            {
                log.AppendLine(">>> " + l);
                try
                {
                    Phone.Command(l);
                }
                catch (Exception e)
                {
                    log.AppendLine("EXC " + e.Message);
                }
                log.AppendLine(Screen + "\nERR:" + string.Join("\n", Phone.Errors) + "\nTOAST:" + string.Join("|", Phone.Toasts) + "\nSTDERR:" + err);
                err.GetStringBuilder().Clear();
            }
            File.WriteAllText("/tmp/class1/out.txt", log.ToString());
        }
    }
}
