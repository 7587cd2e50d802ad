// Stand-in for the main (cloud) server: listens on one of the queues the POS sends its sync
// requests to and answers each with the service's MessagePack reply, signed.
using System;
using System.Collections.Generic;
using System.Text;
using jalneLio.Common;
using jalneLio.Common.Logging;
using Quarimex.Server.Contracts;
using RabbitMQ.Client;
using RabbitMqClient;
using RabbitMqClient.Interfaces;

namespace MainServer
{
    internal sealed class MainServerQueueListener : AbstractRabbitMqListener
    {
        private readonly MainServerService service;
        private readonly IMainToPosMessageSigner signer;
        private readonly string queueName;
        private readonly bool queueDurable;
        private readonly int responseQueueExpires;

        public MainServerQueueListener(RabbitMqConnectionContainer container, MainServerService service, IMainToPosMessageSigner signer,
            string queueName, bool queueDurable, int responseQueueExpires)
            : base(container, new SharedSettings<int>(1), new SharedSettings<int>(0))
        {
            this.service = service;
            this.signer = signer;
            this.queueName = queueName;
            this.queueDurable = queueDurable;
            this.responseQueueExpires = responseQueueExpires;
        }

        protected override string QueueNameListener => queueName;

        protected override bool QueueDurable => queueDurable;

        /// The reply queues are declared as the POS declares them.
        protected override IDictionary<string, object> ResponseQueueArgs => RabbitMqUtils.ResponseQueueArgs(responseQueueExpires);

        /// <summary>
        /// The request is the MessagePack body; who sends it and what it asks for travel in the
        /// headers (login, password, POS id, method type).
        /// </summary>
        protected override void ProcessMessageInternal(byte[] body, string correlationId, RmqSimpleLogger logger,
            SendResponseDelegate sendResponseFunction, IBasicProperties properties)
        {
            ServerToPOSResponse response;
            try
            {
                var headers = properties.Headers ?? new Dictionary<string, object>();
                var method = (MethodType)Convert.ToInt32(headers[RabbitMqConsts.HeaderKeyPosMethodType]);
                var posId = Guid.Parse(Text(headers, RabbitMqConsts.HeaderKeyPosId));
                response = service.Handle(method, Text(headers, RabbitMqConsts.HeaderKeyPosLogin), Text(headers, RabbitMqConsts.HeaderKeyPosPassword), posId, body);
            }
            catch (Exception e)
            {
                Log.Error($"Request {correlationId} on {queueName} cannot be read.", e);
                response = ServerToPOSResponse.CreateErrorResult(e.Message, e);
            }

            var data = response.ToMessagePackData();
            sendResponseFunction(data, signer.TryBuildSignHeaders(data));
        }

        protected override string GetResponse(string requestMessage, string correlationId, IRmqLogger logger,
            out IDictionary<string, object> responseHeaders, bool isHttp = false)
        {
            throw new NotSupportedException("Requests are MessagePack, answered in ProcessMessageInternal.");
        }

        protected override string GetFaultResponse(string errorText)
        {
            throw new NotSupportedException("Requests are MessagePack, answered in ProcessMessageInternal.");
        }

        /// Text headers arrive from the broker as UTF-8 bytes.
        private static string Text(IDictionary<string, object> headers, string key)
        {
            return headers.TryGetValue(key, out var value)
                ? value is byte[] bytes ? Encoding.UTF8.GetString(bytes) : value?.ToString()
                : null;
        }
    }
}
