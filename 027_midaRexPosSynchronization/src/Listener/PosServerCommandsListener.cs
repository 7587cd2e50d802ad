/*
 * Answers command requests that arrive over RabbitMQ for the current POS server session. Each
 * message is read as a CommandsRequest, its commands are run by CommandsProcessor against the
 * shared PosServerState, and the result is sent back as JSON. GetFaultResponse builds the JSON
 * body of an error reply of the Fault type.
 */
using Quarimex.Pos.Domain;
using midaRex.Pos.Synchronization.Jobs;
using midaRex.Pos.Synchronization.Services;
using Quarimex.Server.Contracts.Data.Consts;
using Quarimex.Server.Contracts.Data.Synchronize.MainToPos;
using Quarimex.Server.Contracts.Data.Synchronize.PosToMain;
using jalneLio.Common;
using jalneLio.Common.Logging;
using RabbitMqClient;

namespace midaRex.Pos.Synchronization.Listener
{
    public class PosServerCommandsListener : AbstractRabbitMqListener
    {
        private readonly PosServerState posServerState;
        private readonly CommandsProcessor commandsProcessor;

        /// <summary>
        /// The queue name includes the session id, so each session listens on its own queue.
        /// Because it is non-durable and auto-deleting, it does not survive a broker restart and is
        /// removed once its last consumer goes away.
        /// </summary>
        protected override string QueueNameListener => string.Format(RabbitMq.PosCommandsQueueNameFormat, posServerState.SessionId);
        protected override bool QueueDurable => false;
        protected override bool AutoDelete => true;

        public PosServerCommandsListener(RabbitMqConnectionContainer rabbitMqConnectionContainer, PosServerState posServerState, CommandsProcessor commandsProcessor, int selfCheckIntervalMs)
            : base(rabbitMqConnectionContainer, new SharedSettings<int>(1), selfCheckIntervalMs)
        {
            this.posServerState = posServerState;
            this.commandsProcessor = commandsProcessor;
        }

        protected override string GetResponse(string requestMessage, string correlationId, IRmqLogger logger, bool isHttp = false)
        {
            CommandsRequest request = requestMessage.FromJson<CommandsRequest>();
            return commandsProcessor.ProcessServerCommands(request.Commands, posServerState).ToJson();
        }

        protected override string GetFaultResponse(string errorText)
        {
            return CommandsResponse.CreateError(errorText, CommandsResponse.CommandsErrorType.Fault).ToJson();
        }
    }
}
