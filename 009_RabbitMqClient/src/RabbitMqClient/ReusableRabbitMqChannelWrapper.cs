using System;
using System.Threading;

namespace RabbitMqClient
{
    /// <summary>
    /// Holds a channel taken from the pool and gives it back when disposed; a broken or closed
    /// channel is dropped by the pool instead.
    /// </summary>
    public sealed class ReusableRabbitMqChannelWrapper : IDisposable
    {
        readonly RabbitMqChannelManager channelManager;
        int released;

        public ReusableRabbitMqChannelWrapper(RabbitMqChannelManager channelManager)
        {
            this.channelManager = channelManager;
            Channel = channelManager.GetChannel();
        }

        public RabbitMqChannel Channel { get; }

        public void Dispose()
        {
            if (Interlocked.Exchange(ref released, 1) == 0)
            {
                channelManager.ReleaseChannel(Channel);
            }
        }
    }
}
