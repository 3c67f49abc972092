// Stand-in for the phone (no Android counterpart): starts the app's MainLauncher activity, reads commands from stdin, prints the screen.
using System;
using System.Reflection;
using Android.StandIn;

namespace Phone
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var app = Assembly.Load("ParentPlus_Android");
            Run("start", () => Android.StandIn.Phone.Start(app));
            Console.Write(Android.StandIn.Phone.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                if (line == "quit")
                {
                    break;
                }
                Console.WriteLine();
                Console.WriteLine("> " + line);
                Run(line, () => Android.StandIn.Phone.Command(line));
                Console.Write(Android.StandIn.Phone.Screen());
            }
            Android.StandIn.Phone.Stop();
            return 0;
        }

        static void Run(string what, Action action)
        {
            try
            {
                action();
            }
            catch (PhoneException e)
            {
                Console.WriteLine("?? " + e.Message);
            }
            if (!Android.StandIn.Phone.WaitIdle())
            {
                Console.WriteLine("?? still busy after " + what);
            }
        }
    }
}
