/*
 * RabbitMQ listener through which the POS gets command requests: each message's signature is
 * checked, and a valid request is deserialized, run through CommandsProcessor with the shared
 * PosServerState and answered with the serialized response. The queue is named by POS and session,
 * bound to the POS's direct exchange, and lasts only as long as the listener. Reconnect delays
 * come from a growing retry policy that is reset after connecting or after an interrupted wait,
 * and the exchange's presence is mirrored into PosServerState.PosExchangeExists.
 */
using System;
using System.Collections.Generic;
using Quarimex.Pos.Domain;
using Quarimex.Server.Contracts.Data.Consts;
using Quarimex.Server.Contracts.Data.Synchronize.MainToPos;
using Quarimex.Server.Contracts.Data.Synchronize.PosToMain;
using midaRex.Pos.Synchronization.Helpers;
using midaRex.Pos.Synchronization.Services;
using jalneLio.Common;
using jalneLio.Common.Logging;
using RabbitMqClient;
using RabbitMQ.Client;
using System.Runtime.CompilerServices;

namespace midaRex.Pos.Synchronization.Listener
{
    public sealed class PosServerCommandsListener : AbstractRabbitMqListener
    {
        private readonly PosServerState posServerState;
        private readonly CommandsProcessor commandsProcessor;
        private readonly PosResponseSignatureVerifier signatureVerifier;
        /// <summary>
        /// One policy per listener, so its delay sequence is not shared with other listeners.
        /// </summary>
        private readonly PosRabbitMqConnectionRetryPolicy connectionRetryPolicy =
            new PosRabbitMqConnectionRetryPolicy();

        public PosServerCommandsListener(
            RabbitMqConnectionContainer rabbitMqConnectionContainer,
            PosServerState posServerState,
            CommandsProcessor commandsProcessor,
            PosResponseSignatureVerifier signatureVerifier,
            int selfCheckIntervalMs) : base(rabbitMqConnectionContainer, new SharedSettings<int>(1), new SharedSettings<int>(selfCheckIntervalMs))
        {
            this.posServerState = posServerState;
            this.commandsProcessor = commandsProcessor;
            this.signatureVerifier = signatureVerifier;
        }

        protected override string LogArea => "posToBiz";

        protected override bool ReconnectOnConnectionReset => true;

        /// <summary>
        /// Each call advances the policy's sequence; a topology mismatch raises the base delay to
        /// at least the policy's topology floor.
        /// </summary>
        protected override int GetConnectionRetryDelayMilliseconds(bool topologyMismatch)
        {
            return this.connectionRetryPolicy.NextDelayMilliseconds(topologyMismatch);
        }

        protected override void OnConnectionEstablished()
        {
            this.connectionRetryPolicy.Reset();
        }

        protected override bool WakeConnectionRetryOnConnectionReset => true;

        protected override void OnConnectionRetryInterrupted()
        {
            // Прерванное ожидание сбрасывает последовательность задержек.
            this.connectionRetryPolicy.Reset();
        }

        /// <summary>
        /// Includes the current session id, so a new session gives a new queue name.
        /// </summary>
        protected override string QueueNameListener => RabbitMq.BuildPosCommandsQueueName(this.posServerState.PosId, this.posServerState.SessionId);

        /// <summary>
        /// The routing key equals the queue name, so the direct exchange delivers to this queue
        /// only messages addressed to it.
        /// </summary>
        protected override RmqExchangeBinding ExchangeBinding => new RmqExchangeBinding(
            RabbitMq.BuildPosExchangeName(this.posServerState.PosId),
            ExchangeType.Direct,
            this.QueueNameListener,
            true,
            false);

        protected override string ResponseExchangeName => RabbitMq.BuildPosExchangeName(this.posServerState.PosId);

        protected override bool QueueDurable => false;

        protected override bool AutoDelete => true;

        /// <summary>
        /// Together with a non-durable, auto-delete queue, this keeps the queue from outliving the
        /// listener.
        /// </summary>
        protected override bool DeleteQueueOnDispose => true;

        protected override void OnExchangeMissing(Exception exception)
        {
            // Acts only on the change from present or unknown to absent, so repeated calls log a
            // single warning.
            if (this.posServerState.PosExchangeExists == false)
                return;

            // Отмечаем, что обменника нет: облако объявит его заново со следующим запросом команд.
            this.posServerState.PosExchangeExists = false;
            Log.Warn($"The exchange {RabbitMq.BuildPosExchangeName(this.posServerState.PosId)} is absent in the broker, so the POS cannot receive commands or publish anything. The cloud is asked to declare it again with the next commands request.");
        }

        protected override void OnExchangeReady()
        {
            // Логируем только переход "нет -> есть".
            if (!this.posServerState.PosExchangeExists.GetValueOrDefault())
                Log.Info($"The exchange {RabbitMq.BuildPosExchangeName(this.posServerState.PosId)} is in place, the POS works through it.");

            // Set on every call; only a previous value of null or false produces the info message.
            this.posServerState.PosExchangeExists = true;
        }

        protected override string GetResponse(string requestMessage, string correlationId, IRmqLogger logger, out IDictionary<string, object> responseHeaders, bool isHttp = false)
        {
            responseHeaders = null;

            // Response headers are never set; the reply body is the processor's result as JSON.
            var commandsRequest = requestMessage.FromJson<CommandsRequest>();
            var response = this.commandsProcessor.ProcessServerCommands(commandsRequest.Commands, this.posServerState);

            return response.ToJson();
        }

        protected override void ProcessMessageInternal(byte[] body, string correlationId, RmqSimpleLogger logger, SendResponseDelegate sendResponseFunction, IBasicProperties properties)
        {
            // The signature is checked on the raw bytes and headers before any parsing; on failure
            // the error is logged, no response is sent and base processing is skipped.
            var error = this.signatureVerifier.CheckSignature(body, properties.Headers);
            if (error != null)
            {
                DisposableHelper.UseLocallyDisposableObject(logger, () => GetLogger(correlationId), notNullLogger =>
                {
                    notNullLogger.Error(error);
                });
                return;
            }

            base.ProcessMessageInternal(body, correlationId, logger, sendResponseFunction, properties);
        }

        /// <summary>
        /// The error reply has the same CommandsResponse shape, so the sender parses failures like
        /// normal answers; its type is always Unknown.
        /// </summary>
        protected override string GetFaultResponse(string errorText)
        {
            return CommandsResponse.CreateError(
                    errorText, CommandsResponse.CommandsErrorType.Unknown)
                .ToJson();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private RmqSimpleLogger GetLogger(string correlationId, [CallerMemberName] string method = "")
        {
            var log = DaldeZaLogManager.GetLogger(GetType(), LogArea);
            return new RmqSimpleLogger(log, method, null, correlationId.TryParseGuid() ?? Guid.Empty, null, true);
        }
    }
}
