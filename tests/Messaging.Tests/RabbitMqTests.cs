using System;
using System.Collections.Generic;
using System.Text;
using daldeZa.RabbitMqClient;
using jalneLio.Common;
using jalneLio.Common.Logging;
using RabbitMqClient;
using Xunit;

namespace Messaging.Tests
{
    /// <summary>
    /// Sender and listener of RabbitMqClient against the broker on 127.0.0.1.
    /// </summary>
    public sealed class RabbitMqTests : IDisposable
    {
        /// <summary>
        /// One limit for listener start-up, message arrival and replies.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(15);

        /// <summary>
        /// A new queue per test instance keeps tests and runs from consuming each other's messages.
        /// </summary>
        private readonly string queueName = "messaging-tests." + Guid.NewGuid().ToString("N");
        private readonly RabbitMqConnectionContainer container;
        private readonly RabbitMqSender sender;
        private readonly ILog log;
        private ListenerProcess listener;

        public RabbitMqTests()
        {
            TestServers.Init();
            log = DaldeZaLogManager.GetLogger(typeof(RabbitMqTests));
            var settings = new RabbitMqConnectionSettings(TestServers.RabbitMqUri, 5000, 5000, true, 0, 10, false);
            container = new RabbitMqConnectionContainer(new RabbitMqConnectionFactory(settings));
            sender = new RabbitMqSender(container, null, new SharedSettings<int>(0));
        }

        /// <summary>
        /// The listener runs in its own process; its output goes into the failure message.
        /// </summary>
        private void StartListener(string privateKey = null, string publicKey = null)
        {
            listener = new ListenerProcess(queueName, privateKey, publicKey);
            Assert.True(listener.WaitReady(Wait, out var output), "The listener did not start: " + output);
        }

        private RmqSimpleLogger NewLogger(string method) => new RmqSimpleLogger(log, method, Guid.NewGuid().ToString(), Guid.NewGuid());

        private static byte[] Command(string text) => Encoding.UTF8.GetBytes(new EchoCommand { Text = text }.ToJson());

        [Fact]
        public void Sent_message_is_consumed_by_the_listener()
        {
            StartListener();

            sender.Send(queueName, new EchoCommand { Text = "order closed" }, 10_000, NewLogger("Send"));

            var received = listener.TakeReceived(Wait);
            Assert.NotNull(received);
            Assert.Equal("order closed", received.FromJson<EchoCommand>().Text);
        }

        [Fact]
        public void Request_gets_the_listeners_reply_through_direct_reply_to()
        {
            StartListener();

            // The reply goes to the broker's pseudo-queue, which the listener must not declare.
            var headers = new Dictionary<string, object> { { RabbitMqConsts.ResponseQueueHasBeenCreatedHeader, true } };
            var reply = sender.RequestCommandAndReceiveResultRawWithHeaders(
                queueName, Command("ping"), Wait, 10_000, null, null, null, NewLogger("Request"),
                false, false, false, headers, null, null, true, out _, replyMode: RmqReplyMode.DirectReplyTo);

            Assert.Equal("PING", reply.FromJson<EchoCommand>().Text);
        }

        [Fact]
        public void Signed_reply_passes_the_signature_check_and_a_tampered_one_fails()
        {
            // The listener gets both keys; the checks below use only the public one.
            var (privateKey, publicKey) = SecurityHelper.GenerateRsaKeyPair(1024);
            StartListener(privateKey, publicKey);

            // The named reply queue is declared with the same arguments as the listener's
            // ResponseQueueArgs, since RabbitMQ refuses to redeclare a queue with different
            // arguments.
            var reply = sender.RequestCommandAndReceiveResultRawWithHeaders(
                queueName, Command("balance"), Wait, 10_000, null, queueName + ".reply", RabbitMqUtils.ResponseQueueArgs(60_000),
                NewLogger("Request"), false, false, false, null, null, null, true, out var headers);

            // The checks the point of sale makes on a reply of the main server.
            var verifier = new SecurityHelper.RsaVerifier(publicKey);
            var signature = (byte[])headers[RabbitMqConsts.HeaderKeyResponseSignature];
            // The key hash in the headers must match the verifier's public key.
            Assert.True(verifier.VerifyKeyHash((int)headers[RabbitMqConsts.HeaderKeyPublicKeyHash]));
            Assert.True(verifier.Verify(reply, signature));

            // Changing a single letter of the reply must make the same signature fail.
            var tampered = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(reply).Replace("BALANCE", "BALANCF"));
            Assert.False(verifier.Verify(tampered, signature));
        }

        public void Dispose()
        {
            // The listener is disposed before the connection container.
            listener?.Dispose();
            container.Dispose();
        }
    }
}
