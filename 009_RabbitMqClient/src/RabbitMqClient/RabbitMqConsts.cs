/*
 * Holds the names shared across the client: the logger name and area, message header keys, a queue
 * argument, the default exchange and the Direct Reply-To pseudo-queue.
 */
namespace RabbitMqClient
{
    public static class RabbitMqConsts
    {
        /// <summary>
        /// This is the only const here. Its value is compiled into callers in other assemblies, so
        /// changing it means rebuilding them. The static readonly fields below are read at run time
        /// instead.
        /// </summary>
        public const string PipeliningForbiddenErrorText = "Pipelining of requests forbidden";
        public static readonly string LoggerName = "RabbitMqClient";
        public static readonly string LoggerArea = "RabbitMQ";
        public static readonly string HeaderKeyPosLogin = "posLogin";
        public static readonly string HeaderKeyPosPassword = "posPassword";
        public static readonly string HeaderKeyPosMethodType = "posMethodType";
        public static readonly string HeaderKeyPosContractsVersion = "posContractsVersion";
        public static readonly string HeaderKeyPosId = "posId";
        public static readonly string HeaderKeyPosResponseValidTill = "posResponseValidTill";
        public static readonly string HeaderRmsApiEntitiesRevisions = "RmsApiEntitiesRevisions";
        public static readonly string HeaderRmsApiBizSessionId = "RmsApiBizSessionId";
        public static readonly string HeaderKeyResponseSignature = "ResponseSignature";
        public static readonly string HeaderKeyPublicKeyHash = "PublicKeyHash";
        /// <summary>
        /// This RabbitMQ queue argument makes the broker delete a queue that stays unused for this
        /// many milliseconds. It belongs in the arguments given when the queue is declared.
        /// </summary>
        public static readonly string XExpires = "x-expires";
        public static readonly string HeaderKeyResponseMessageTtl = "responseMessageTtlMs";
        public static readonly string ResponseQueueHasBeenCreatedHeader = "ResponseQueueHasBeenCreated";
        public static readonly string DefaultExchange = "";

        /// <summary>
        /// RabbitMQ Direct Reply-To pseudo-queue. It is consumed from, never declared.
        /// </summary>
        public static readonly string DirectReplyTo = "amq.rabbitmq.reply-to";
    }
}
