using System;
using System.IO;
using System.Linq;
using Android.StandIn;
using Xunit;

namespace ParentPlus.Tests
{
    public class EmailTests : AppTest
    {
        [Fact]
        public void Explore()
        {
            var lines = File.ReadAllLines("/tmp/mail/cmds.txt");
            SignInBehindLicence(lines[0], lines[1]);
            var o = new System.Text.StringBuilder();
            var err = new StringWriter();
            Console.SetError(err);
            AppDomain.CurrentDomain.FirstChanceException += (s, e) => { lock (o) { if (!(e.Exception is System.Net.WebException)) o.AppendLine("FCE " + e.Exception.GetType().Name + ": " + e.Exception.Message + " @ " + new System.Diagnostics.StackTrace(1, true).ToString().Split('\n').Where(l => l.Contains("ParentPlus_Android") || l.Contains("VelbeTix")).Take(3).Aggregate("", (a, b) => a + b)); } };
            for (int i = 2; i < lines.Length; i++)
            {
                o.AppendLine(">>> " + lines[i]);
                try
                {
                    Phone.Command(lines[i]);
                }
                catch (Exception e)
                {
                    o.AppendLine("EXC " + e);
                }
                o.AppendLine(Screen);
                o.AppendLine("STDERR: " + err.ToString()); err.GetStringBuilder().Clear();
                o.AppendLine("ERR: " + string.Join("\n", Phone.Errors) + " TOASTS: " + string.Join("|", Phone.Toasts));
            }
            File.WriteAllText("/tmp/mail/out.txt", o.ToString());
        }
    }
}
