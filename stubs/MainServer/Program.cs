// Stand-in for the main (cloud) server, which is not rebuilt here (it also commands POS machines).
// It lets the POS's own synchronization run: it answers the sync envelopes from a data file its
// user gives, signs its RabbitMQ answers with a key made at start, and keeps what the POS sends.
//
//   mono MainServer.exe --data <data.json> [--url http://127.0.0.1:9900/] [--dump <received.json>]
//                       [--rabbit amqp://guest:guest@127.0.0.1:5672/]
//
// "stop" on the console (or the end of the process) ends it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using jalneLio.Common.Logging;
using jalneLio.Common.Logging.Log4Net;

namespace MainServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var options = ParseOptions(args);
            if (!options.TryGetValue("--data", out var dataPath))
            {
                Console.Error.WriteLine("Usage: MainServer.exe --data <data.json> [--url http://127.0.0.1:9900/] [--dump <received.json>] [--rabbit <amqp uri>]");
                return 2;
            }

            log4net.Config.BasicConfigurator.Configure(log4net.LogManager.GetRepository(Assembly.GetEntryAssembly()));
            DaldeZaLogManager.SetLogManager(new Log4NetLogManagerWrapper(), false);

            options.TryGetValue("--dump", out var dumpPath);
            var url = new Uri(options.TryGetValue("--url", out var u) ? u : "http://127.0.0.1:9900/");
            var service = new MainServerService(Path.GetFullPath(dataPath), dumpPath, url);

            using (var http = new HttpFront(service))
            using (options.TryGetValue("--rabbit", out var rabbitUri) ? new RabbitFront(service, rabbitUri) : null)
            {
                http.Start();
                Console.WriteLine($"Main server stand-in listens on {url} (data {dataPath}). Type \"stop\" to end.");
                WaitForStop();
            }

            return 0;
        }

        private static void WaitForStop()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "stop")
                {
                    return;
                }
            }

            // No console (started in the background): run until the process is ended.
            Thread.Sleep(Timeout.Infinite);
        }

        private static Dictionary<string, string> ParseOptions(string[] args)
        {
            var options = new Dictionary<string, string>();
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                options[args[i]] = args[i + 1];
            }

            return options;
        }
    }
}
