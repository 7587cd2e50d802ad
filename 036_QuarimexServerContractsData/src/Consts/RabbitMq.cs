using System;

namespace Quarimex.Server.Contracts.Data.Consts
{
    /// <summary>
    /// The RabbitMQ names and limits the POS and the main server share. A POS publishes its requests
    /// to its own exchange with the queue name as routing key; the main server binds its queues to
    /// that exchange and answers to the reply queue the request names.
    /// </summary>
    public static class RabbitMq
    {
        public const string UniformSynchronizeQueueName = "quarimex.pos.synchronize.uniform";

        public const string SingleGuestSynchronizeQueueName = "quarimex.pos.synchronize.singleGuest";

        public const string GetCommandsQueueName = "quarimex.pos.getCommands";

        public const bool SynchronizeQueueDurable = true;

        public const bool GetCommandsQueueDurable = true;

        /// Milliseconds an unused reply queue of a sync request lives (x-expires).
        public const int DefaultSynchronizeResponseQueueExpires = 10 * 60 * 1000;

        /// Milliseconds an unused reply queue of a commands request lives (x-expires).
        public const int DefaultGetCommandsResponseQueueExpires = 10 * 60 * 1000;

        /// Milliseconds a commands request or command result waits in its queue.
        public const int DefaultGetCommandsTtl = 60 * 1000;

        /// Milliseconds a POS waits for the answer to a commands request.
        public const int DefaultGetCommandsTimeout = 30 * 1000;

        public static string BuildPosExchangeName(Guid posId)
        {
            return "quarimex.pos." + BuildPosQueueNameSuffix(posId);
        }

        public static string BuildPosQueueNameSuffix(Guid posId)
        {
            return posId.ToString("N");
        }

        /// The queue of one run (session) of a POS that the main server sends commands to.
        public static string BuildPosCommandsQueueName(Guid posId, Guid sessionId)
        {
            return BuildPosExchangeName(posId) + ".commands." + sessionId.ToString("N");
        }
    }
}
