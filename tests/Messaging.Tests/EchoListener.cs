using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using jalneLio.Common;
using jalneLio.Common.Logging;
using RabbitMqClient;
using RabbitMqClient.Interfaces;

namespace Messaging.Tests
{
    public class EchoCommand
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// Listens on its own queue, keeps each request and answers it with the text in upper case,
    /// signed when a signer is given.
    /// </summary>
    internal sealed class EchoListener : AbstractRabbitMqListener
    {
        private readonly string queueName;
        private readonly IMainToPosMessageSigner signer;

        public EchoListener(RabbitMqConnectionContainer container, string queueName, IMainToPosMessageSigner signer = null)
            : base(container, new SharedSettings<int>(1), new SharedSettings<int>(0))
        {
            this.queueName = queueName;
            this.signer = signer;
        }

        /// <summary>
        /// Blocking, so a test can wait with a timeout for the request to arrive.
        /// </summary>
        public BlockingCollection<string> Received { get; } = new BlockingCollection<string>();

        public ManualResetEventSlim Ready { get; } = new ManualResetEventSlim();

        protected override string QueueNameListener => queueName;

        /// <summary>
        /// Non-durable and deleted on dispose, so the per-test queues do not stay on the broker.
        /// </summary>
        protected override bool QueueDurable => false;

        protected override bool DeleteQueueOnDispose => true;

        /// The reply queues are declared as the requester declares them.
        protected override IDictionary<string, object> ResponseQueueArgs => RabbitMqUtils.ResponseQueueArgs(60_000);

        protected override void OnConnectionEstablished() => Ready.Set();

        protected override string GetResponse(string requestMessage, string correlationId, IRmqLogger logger,
            out IDictionary<string, object> responseHeaders, bool isHttp = false)
        {
            // Kept before parsing, so even a request that fails to parse is recorded.
            Received.Add(requestMessage);
            var response = new EchoCommand { Text = requestMessage.FromJson<EchoCommand>().Text.ToUpperInvariant() }.ToJson();
            // No headers without a signer. The signature covers the UTF-8 bytes of the returned
            // JSON, so a check must use exactly those bytes.
            responseHeaders = signer?.TryBuildSignHeaders(Encoding.UTF8.GetBytes(response));
            return response;
        }

        /// <summary>
        /// Same JSON shape as a normal reply, so the requester parses a fault as an EchoCommand
        /// too.
        /// </summary>
        protected override string GetFaultResponse(string errorText) => new EchoCommand { Text = "fault: " + errorText }.ToJson();
    }
}
