using System;
using daldeZa.RabbitMqClient;
using RabbitMqClient;

namespace Messaging.Tests
{
    /// <summary>
    /// The answering program of the RabbitMQ tests: runs an <see cref="EchoListener"/> in a
    /// process of its own, as the main server runs apart from a point of sale. (The broker's
    /// returns are matched to waiting requests process-wide, so a listener inside the requesting
    /// process would take the return of its own reply for the request's.)
    /// Arguments: listen QUEUE [PRIVATE_KEY PUBLIC_KEY]. Writes "ready" once consuming and
    /// "received JSON" per request; stops when its standard input closes.
    /// </summary>
    public static class ListenerProgram
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2 || args[0] != "listen")
            {
                Console.Error.WriteLine("usage: Messaging.Tests.exe listen QUEUE [PRIVATE_KEY PUBLIC_KEY]");
                return 2;
            }

            TestServers.Init();
            var settings = new RabbitMqConnectionSettings(TestServers.RabbitMqUri, 5000, 5000, true, 0, 10, false);
            using (var container = new RabbitMqConnectionContainer(new RabbitMqConnectionFactory(settings)))
            using (var listener = new EchoListener(container, args[1], args.Length > 3 ? new MainToPosMessageSigner(args[2], args[3]) : null))
            {
                listener.StartListening();
                if (!listener.Ready.Wait(TimeSpan.FromSeconds(10)))
                {
                    Console.Error.WriteLine("The listener did not connect to RabbitMQ at " + TestServers.RabbitMqUri);
                    return 1;
                }

                Console.WriteLine("ready");
                var reading = System.Threading.Tasks.Task.Run(() => Console.In.ReadToEnd());
                while (!reading.IsCompleted)
                {
                    if (listener.Received.TryTake(out var received, 100))
                    {
                        Console.WriteLine("received " + received);
                    }
                }
            }

            return 0;
        }
    }
}
