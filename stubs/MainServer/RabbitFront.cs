// Stand-in for the main (cloud) server: its RabbitMQ side. It listens on the sync queues, and for
// every POS it hears from it declares the POS's exchange and binds those queues to it, so the
// POS's requests reach them (RabbitMq in Quarimex.Server.Contracts.Data.Consts).
using System;
using System.Collections.Generic;
using daldeZa.RabbitMqClient;
using jalneLio.Common.Logging;
using Quarimex.Server.Contracts.Data.Consts;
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

        public RabbitFront(MainServerService service, string rabbitUri)
        {
            container = new RabbitMqConnectionContainer(new RabbitMqConnectionFactory(
                new RabbitMqConnectionSettings(rabbitUri, 5000, 5000, true, 0, 10, false)));
            var signer = new MainToPosMessageSigner(service.PrivateKey, service.PublicKey);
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
