using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using jalneLio.Common;

namespace RabbitMqClient
{
    /// <summary>
    /// Publishes messages to one queue (through the default exchange) or to one exchange under a
    /// routing key. Before the first publish it declares the queue or checks that the queue or
    /// exchange exists, as asked. The channel belongs to the caller.
    /// </summary>
    public sealed class RabbitMqWriter : IDisposable
    {
        public const string HeaderKeyXUniqueId = "X-Unique-ID";

        /// Names whose existence was checked, with the time until which the check holds.
        static readonly ConcurrentDictionary<string, DateTime> CheckedNames = new ConcurrentDictionary<string, DateTime>();

        readonly RabbitMqChannel channel;
        readonly string exchangeName;
        readonly string routingKey;
        readonly bool durable;
        readonly long? messageTtl;

        /// <summary>
        /// Writer to an exchange; the message's routing key is <paramref name="queueName"/> (empty
        /// when null). With <paramref name="cacheExistenceCheck"/> the exchange must exist.
        /// </summary>
        public RabbitMqWriter(RabbitMqChannel channel, string exchangeName, bool queueDurable, long? timeToLive,
            TimeSpan? cacheTime, bool cacheExistenceCheck, string queueName = null)
        {
            this.channel = channel;
            this.exchangeName = exchangeName;
            routingKey = queueName ?? string.Empty;
            durable = queueDurable;
            messageTtl = timeToLive;

            if (cacheExistenceCheck)
            {
                CheckOnce("exchange:" + exchangeName, cacheTime, () => channel.Execute(() => channel.Model.ExchangeDeclarePassive(exchangeName)));
            }
        }

        /// <summary>
        /// Writer to the queue <paramref name="name"/>; or, when <paramref name="routingKey"/> is
        /// given, to the exchange <paramref name="name"/> under that key. The queue is declared
        /// with <paramref name="forceCreateQueue"/> (its messages living
        /// <paramref name="queueMessageTtl"/> ms), else checked with
        /// <paramref name="cacheExistenceCheck"/>. Each message lives <paramref name="messageTtl"/>
        /// (or <paramref name="timeToLive"/>) ms.
        /// </summary>
        public RabbitMqWriter(RabbitMqChannel channel, string name, bool durable, long? timeToLive = null,
            TimeSpan? cacheTime = null, bool forceCreateQueue = false, bool cacheExistenceCheck = false,
            IDictionary<string, object> queueArgs = null, long? queueMessageTtl = null, long? messageTtl = null,
            string routingKey = null)
        {
            this.channel = channel;
            this.durable = durable;
            this.messageTtl = messageTtl ?? timeToLive;

            if (routingKey != null)
            {
                exchangeName = name;
                this.routingKey = routingKey;
                return;
            }

            exchangeName = RabbitMqConsts.DefaultExchange;
            this.routingKey = name;
            if (forceCreateQueue)
            {
                var arguments = queueArgs == null ? new Dictionary<string, object>() : new Dictionary<string, object>(queueArgs);
                if (queueMessageTtl.HasValue)
                {
                    arguments["x-message-ttl"] = queueMessageTtl.Value;
                }

                CheckOnce("queue:" + name, cacheTime, () => channel.QueueDeclare(name, durable, exclusive: false, autoDelete: false, arguments));
            }
            else if (cacheExistenceCheck)
            {
                CheckOnce("queue:" + name, cacheTime, () => channel.AssertQueueExists(name));
            }
        }

        public void Publish(byte[] body, string xUniqueId, string correlationId, string replyTo = null,
            string messageType = null, IDictionary<string, object> messageHeaders = null)
        {
            var properties = channel.Model.CreateBasicProperties();
            properties.CorrelationId = correlationId;
            properties.Persistent = durable;
            if (replyTo != null)
            {
                properties.ReplyTo = replyTo;
            }

            if (messageType != null)
            {
                properties.Type = messageType;
            }

            if (messageTtl.HasValue)
            {
                properties.Expiration = messageTtl.Value.ToString(CultureInfo.InvariantCulture);
            }

            var headers = messageHeaders == null ? new Dictionary<string, object>() : new Dictionary<string, object>(messageHeaders);
            if (xUniqueId != null)
            {
                headers[HeaderKeyXUniqueId] = xUniqueId;
            }

            properties.Headers = headers;
            channel.BasicPublish(exchangeName, routingKey, properties, body);
        }

        /// The channel is the caller's; nothing else is held.
        public void Dispose()
        {
        }

        /// <summary>
        /// Runs the check, or skips it while an earlier check of the same name is younger than
        /// <paramref name="cacheTime"/>.
        /// </summary>
        static void CheckOnce(string key, TimeSpan? cacheTime, Action check)
        {
            if (cacheTime.HasValue && CheckedNames.TryGetValue(key, out var validTill) && validTill > SystemTime.Now)
            {
                return;
            }

            check();
            if (cacheTime.HasValue)
            {
                CheckedNames[key] = SystemTime.Now.Add(cacheTime.Value);
            }
        }
    }
}
