using jalneLio.Common.Logging;
using RabbitMQ.Client.Events;

namespace RabbitMqClient
{
    internal static class RabbitMqExtension
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(RabbitMqExtension), "RabbitMQ");

        /// <param name="action">Use a given channel.</param>
        /// <summary>
        /// Creates Channel from connection.
        /// Executes given action.
        /// In case PipeliningForbiddenException was thrown, executes action with new channel.
        /// Action takes new channel as an argument.
        /// </summary>
        public static void ExecuteAndRetryWithNewChannel(this RabbitMqConnection connection, System.Action<RabbitMqChannel> action)
        {
            // The reusable channel is disposed after the action, including after a retry on a
            // temporary channel.
            using (var channelWrapper = connection.CreateReusableChannel())
            {
                ExecuteAndRetryWithNewChannel(channelWrapper.Channel, connection, action);
            }
        }

        private static void ExecuteAndRetryWithNewChannel(this RabbitMqChannel channel, RabbitMqConnection connection, System.Action<RabbitMqChannel> action)
        {
            try
            {
                action.Invoke(channel);
            }
            catch (RabbitMqPipeliningOfRequestsForbiddenException ex)
            {
                // Marks the refused channel so it is not handed out again.
                channel.IsBroken = true;
                Log.Warn($"Got Pipelining of requests forbidden exception. Retrying execute with new channel.", ex);
                // The retry runs once on a fresh channel that is closed afterwards; a second
                // refusal propagates to the caller.
                using (var temporaryChannel = connection.CreateChannel(recoverOnShutdownIfNecessary: false))
                {
                    action.Invoke(temporaryChannel);
                }
            }
        }
    }
}
