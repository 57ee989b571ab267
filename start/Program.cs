// The start example: it does the Android host's part and no more. It starts the app's launcher
// activity (SplashActivity) through the stand-in host, waits until the app is idle and prints the
// screen. As the device passes on the user's typing and taps, "--type ID TEXT" and "--click ID"
// (view ids of the screen) are passed on in their order, and the screen is printed after them.
// The app's data (preferences, local databases) stay in the data folder for the next run.
using System;
using System.IO;
using AndroidStandIn;

namespace AvocetMobile.Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataFolder = "start-data";
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--data") dataFolder = args[i + 1];
            }
            string app = Path.Combine(AppContext.BaseDirectory, "App");
            using (var host = new Host(typeof(AvocetMobile.Resource).Assembly, typeof(AvocetMobile.Resource),
                new[] { Path.Combine(app, "001", "Resources"), Path.Combine(app, "002", "Resources") },
                Path.Combine(app, "001", "Assets"), dataFolder)
            {
                ManifestPath = Path.Combine(app, "001", "AndroidManifest.xml")
            })
            {
                host.Start();
                host.WaitForIdle();
                for (int i = 0; i + 1 < args.Length; i++)
                {
                    if (args[i] == "--type" && i + 2 < args.Length) host.TypeText(Id(args[++i]), args[++i]);
                    else if (args[i] == "--click") host.Click(Id(args[++i]));
                    else continue;
                    host.WaitForIdle();
                }
                Console.Write(host.DescribeScreen());
            }
            return 0;
        }

        static int Id(string name)
        {
            return (int)(typeof(AvocetMobile.Resource.Id).GetField(name)?.GetValue(null)
                ?? throw new ArgumentException("No view id " + name + " in the app."));
        }
    }
}
