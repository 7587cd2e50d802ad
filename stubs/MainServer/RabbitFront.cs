// Stand-in for the main (cloud) server: its RabbitMQ side. It listens on the sync queues, and for
// every POS it hears from it declares the POS's exchange and binds those queues to it, so the
// POS's requests reach them (RabbitMq in Quarimex.Server.Contracts.Data.Consts). The data file's
// broker commands it puts, signed, on the commands queue of each POS that asks for commands.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using daldeZa.RabbitMqClient;
using jalneLio.Common;
using jalneLio.Common.Logging;
using Quarimex.Server.Contracts.Data.Consts;
using Quarimex.Server.Contracts.Data.Synchronize.MainToPos;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;
using RabbitMQ.Client;
using RabbitMqClient;

namespace MainServer
{
    public sealed class RabbitFront : IDisposable
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(RabbitFront));

        private static readonly string[] QueueNames =
        {
            RabbitMq.UniformSynchronizeQueueName, RabbitMq.SingleGuestSynchronizeQueueName, RabbitMq.GetCommandsQueueName,
        };

        private readonly RabbitMqConnectionContainer container;
        private readonly List<MainServerQueueListener> listeners = new List<MainServerQueueListener>();
        private readonly HashSet<Guid> knownPoses = new HashSet<Guid>();
        private readonly MainServerService service;
        private readonly MainToPosMessageSigner signer;
        private readonly RabbitMqSender sender;

        /// The broker commands sent (or being sent) to each POS: POS id and index in the data file.
        private readonly HashSet<string> sentCommands = new HashSet<string>();

        public RabbitFront(MainServerService service, string rabbitUri)
        {
            this.service = service;
            container = new RabbitMqConnectionContainer(new RabbitMqConnectionFactory(
                new RabbitMqConnectionSettings(rabbitUri, 5000, 5000, true, 0, 10, false)));
            sender = new RabbitMqSender(container, null, new SharedSettings<int>(0));
            signer = new MainToPosMessageSigner(service.PrivateKey, service.PublicKey);
            listeners.Add(new MainServerQueueListener(container, service, signer, RabbitMq.UniformSynchronizeQueueName,
                RabbitMq.SynchronizeQueueDurable, RabbitMq.DefaultSynchronizeResponseQueueExpires));
            listeners.Add(new MainServerQueueListener(container, service, signer, RabbitMq.SingleGuestSynchronizeQueueName,
                RabbitMq.SynchronizeQueueDurable, RabbitMq.DefaultSynchronizeResponseQueueExpires));
            listeners.Add(new MainServerQueueListener(container, service, signer, RabbitMq.GetCommandsQueueName,
                RabbitMq.GetCommandsQueueDurable, RabbitMq.DefaultGetCommandsResponseQueueExpires));
            foreach (var listener in listeners)
            {
                listener.StartListening();
            }

            service.PosSeen += DeclarePosExchange;
            service.CommandsRequested += SendCommands;
        }

        public void Dispose()
        {
            foreach (var listener in listeners)
            {
                listener.Dispose();
            }

            container.Dispose();
        }

        /// <summary>
        /// Sends the broker commands the POS has not had yet, each as a request to the commands
        /// queue of its session (through its exchange), and keeps its answer; a command whose
        /// request fails (e.g. the POS's queue is not bound yet) goes again at the next request.
        /// </summary>
        private void SendCommands(ServerCommandsRequest request, DataServerCommand[] commands)
        {
            for (var i = 0; i < commands.Length; i++)
            {
                var key = request.PosId + "/" + i;
                var command = commands[i];
                lock (sentCommands)
                {
                    if (!sentCommands.Add(key))
                    {
                        continue;
                    }
                }

                Task.Run(() =>
                {
                    try
                    {
                        var answer = SendCommand(request.PosId, request.SessionId, command);
                        service.KeepCommandsResponse(request.PosId, command, answer);
                        Log.Info($"Command {command.Type} answered by POS {request.PosId}: {answer}");
                    }
                    catch (Exception e)
                    {
                        lock (sentCommands)
                        {
                            sentCommands.Remove(key);
                        }

                        Log.Warn($"Command {command.Type} for POS {request.PosId} failed.", e);
                    }
                });
            }
        }

        /// The reply comes through the POS's exchange to a queue bound there under its own name.
        private string SendCommand(Guid posId, Guid sessionId, DataServerCommand command)
        {
            var exchange = RabbitMq.BuildPosExchangeName(posId);
            var data = Encoding.UTF8.GetBytes(new CommandsRequest(new List<ServerCommand> { command.ToBrokerContract() }).ToJson());
            var responseQueue = "quarimex.main.commandsResponses." + RabbitMq.BuildPosQueueNameSuffix(posId);
            var answer = sender.RequestCommandAndReceiveResultRaw(
                RabbitMq.BuildPosCommandsQueueName(posId, sessionId), data, TimeSpan.FromMinutes(2), RabbitMq.DefaultGetCommandsTtl, null,
                responseQueue, RabbitMqUtils.ResponseQueueArgs(RabbitMq.DefaultGetCommandsResponseQueueExpires),
                new RmqSimpleLogger(Log, command.Type, null, Guid.NewGuid()),
                messageHeaders: signer.TryBuildSignHeaders(data),
                responseQueueBinding: new RmqExchangeBinding(exchange, ExchangeType.Direct, responseQueue, durable: true),
                requestExchangeName: exchange);
            return Encoding.UTF8.GetString(answer);
        }

        /// <summary>
        /// The POS's exchange (direct, durable; the POS itself only binds to it) with the sync
        /// queues bound under their own names.
        /// </summary>
        private void DeclarePosExchange(Guid posId)
        {
            lock (knownPoses)
            {
                if (!knownPoses.Add(posId))
                {
                    return;
                }

                try
                {
                    using (var channel = container.Connection.CreateChannel(getFromPool: false))
                    {
                        var exchange = RabbitMq.BuildPosExchangeName(posId);
                        foreach (var queue in QueueNames)
                        {
                            channel.QueueDeclare(queue, true, false, false, null,
                                new RmqExchangeBinding(exchange, ExchangeType.Direct, queue, durable: true, declareExchange: true));
                        }

                        Log.Info($"Exchange {exchange} of POS {posId} declared, sync queues bound to it.");
                    }
                }
                catch (Exception e)
                {
                    knownPoses.Remove(posId);
                    Log.Error($"The exchange of POS {posId} cannot be declared.", e);
                }
            }
        }
    }
}
