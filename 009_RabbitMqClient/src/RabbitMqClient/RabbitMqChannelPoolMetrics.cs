/*
 * Prometheus counters for pool reuse and for new-channel creation, both incremented by
 * RabbitMqChannelManager.GetChannel.
 */
using Prometheus;

namespace RabbitMqClient
{
    /// Счётчики попаданий/промахов пула RMQ-каналов.
    public static class RabbitMqChannelPoolMetrics
    {
        /// <summary>
        /// Registered once, in the default registry, when the class is first used.
        /// </summary>
        static readonly Counter HitCounter = Metrics.CreateCounter("evreria_rmq_channel_pool_hit_total", "Total number of channel pool hits (channel reused from pool).");
        static readonly Counter MissCounter = Metrics.CreateCounter("evreria_rmq_channel_pool_miss_total", "Total number of channel pool misses (new channel created).");

        internal static double HitCount => HitCounter.Value;
        internal static double MissCount => MissCounter.Value;

        internal static void IncrementHit() => HitCounter.Inc();
        internal static void IncrementMiss() => MissCounter.Inc();
    }
}
