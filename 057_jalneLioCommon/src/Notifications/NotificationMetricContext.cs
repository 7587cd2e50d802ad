/*
 * Scopes a metric queue name to the current async flow. Construction saves the previous AsyncLocal
 * value and sets the new one, and Dispose restores the saved value, so nested contexts unwind in
 * order.
 */
using System;
using System.Threading;

namespace jalneLio.Common.Notifications
{
    public class NotificationMetricContext : IDisposable
    {
        public static readonly AsyncLocal<string> MetricQueue = new AsyncLocal<string>();
        private readonly string oldValue;

        public NotificationMetricContext(string queue)
        {
            oldValue = MetricQueue.Value;
            MetricQueue.Value = queue;
        }

        public void Dispose()
        {
            MetricQueue.Value = oldValue;
        }
    }
}
