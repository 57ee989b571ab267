// Replacement of the app's server, for running and testing the app here: the command-line start
// (dotnet run --project stubs/Server). Port, data folder, features and API version come from appsettings.json
// (section "Server"), or from the command line, e.g. --Server:Port=5081.
using System;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Configuration;

namespace AvocetMobile.Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The core's local cache database (SQLiteLegacyCache) goes to the Personal folder, which is
            // the working folder where there is no Documents folder: it lies beside the program.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            var settings = new ConfigurationBuilder()
                .SetBasePath(AppContext.BaseDirectory)
                .AddJsonFile("appsettings.json", optional: false)
                .AddCommandLine(args)
                .Build()
                .GetSection("Server");
            var port = int.Parse(settings["Port"] ?? "5080");
            var dataFolder = Path.Combine(AppContext.BaseDirectory, settings["DataFolder"] ?? "ServerData");
            var features = settings["Features"]?.Split(',').Select(f => f.Trim()).Where(f => f.Length > 0);
            using (var server = ServerHost.Start(port, dataFolder, features, settings["ApiVersion"]))
            {
                Console.WriteLine($"Server replacement listening on {server.BaseUrl} (data: {dataFolder}); Ctrl+C stops it.");
                server.WaitForShutdown();
            }
            return 0;
        }
    }
}
