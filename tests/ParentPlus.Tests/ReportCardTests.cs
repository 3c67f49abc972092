using System;
using System.IO;
using System.Linq;
using Android.StandIn;
using Xunit;

namespace ParentPlus.Tests
{
    public class ReportCardTests : AppTest
    {
        [Fact]
        public void Probe()
        {
            var lines = File.ReadAllLines("/tmp/class2/script.txt");
            var log = new System.Text.StringBuilder();
            var err = new StringWriter();
            Console.SetError(err);
            Console.SetOut(err);
            AppDomain.CurrentDomain.FirstChanceException += (o, e) => { try { lock (err) err.WriteLine("FCE " + e.Exception.GetType().Name + ": " + e.Exception.Message + "\n" + new System.Diagnostics.StackTrace(1, true)); } catch { } };
            SignInBehindLicence(lines[0].Split(' ')[0], lines[0].Split(' ')[1]);
            foreach (var l in lines.Skip(1))
            {
                log.AppendLine(">>> " + l);
                try
                {
                    Phone.Command(l);
                }
                catch (Exception e)
                {
                    log.AppendLine("EXC " + e);
                }
                if (l.StartsWith("tap tv_skip")) continue;
                log.AppendLine(Screen + "\nERR:" + string.Join("\n", Phone.Errors) + "\nTOAST:" + string.Join("|", Phone.Toasts) + "\nSTDERR:" + err);
                err.GetStringBuilder().Clear();
            }
            File.WriteAllText("/tmp/class2/out.txt", log.ToString());
        }
    }
}
