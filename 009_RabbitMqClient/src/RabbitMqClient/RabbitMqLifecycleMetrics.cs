/*
 * Exposes process-wide Prometheus gauges and counters through static methods, so wrapper and
 * listener code can record lifecycle events and RPC outcomes without holding metric objects. Each
 * Opened or Started call raises a live-count gauge and must be matched by its Closed or Stopped
 * call, or the gauge drifts upward. The counters only ever grow, and the internal ForTesting
 * properties read the current values back.
 */
using Prometheus;

namespace RabbitMqClient
{
	/// <summary>
	/// Prometheus metrics for the long-lived connection/channel/listener wrappers,
	/// plus listener self-check and RPC outcome counters.
	///
	/// Wrapper lifecycle growth (ephemeral connections/channels that are created but never
	/// disposed) is visible through these gauges.
	/// </summary>
	public static class RabbitMqLifecycleMetrics
	{
		/// <summary>
		/// Shared by every connection wrapper in the process, so a value that keeps rising while
		/// traffic is flat means wrappers are being created without being disposed.
		/// </summary>
		private static readonly Gauge ConnectionCount = Metrics.CreateGauge(
			"evreria_rmq_connection_count",
			"Number of live RabbitMqConnection wrapper instances in this process.");

		private static readonly Gauge ChannelCount = Metrics.CreateGauge(
			"evreria_rmq_channel_count",
			"Number of live RabbitMqChannel wrapper instances in this process.");

		private static readonly Gauge ListenerCount = Metrics.CreateGauge(
			"evreria_rmq_listener_count",
			"Number of started RMQ listeners in this process.");

		/// <summary>
		/// Keeps one child series per queue label, and each SetQueueCapacity call overwrites that
		/// queue's value, so the last call wins.
		/// </summary>
		private static readonly Gauge QueueCapacity = Metrics.CreateGauge(
			"evreria_rmq_queue_capacity",
			"Configured dispatch channel capacity (maxQueueDepth) per queue.",
			new GaugeConfiguration { LabelNames = new[] { "queue" } });

		private static readonly Counter SelfCheckFailures = Metrics.CreateCounter(
			"evreria_rmq_listener_selfcheck_failures_total",
			"Number of self-check stall events that triggered a reconnect.");

		private static readonly Counter RpcTimeoutTotal = Metrics.CreateCounter(
			"evreria_rmq_rpc_timeout_total",
			"Number of RPC requests that timed out waiting for a response.");

		private static readonly Counter RpcSuccessTotal = Metrics.CreateCounter(
			"evreria_rmq_rpc_success_total",
			"Number of successful RPC requests.");

		public static void ConnectionOpened() { ConnectionCount.Inc(); }
		public static void ConnectionClosed() { ConnectionCount.Dec(); }
		public static void ChannelOpened() { ChannelCount.Inc(); }
		public static void ChannelClosed() { ChannelCount.Dec(); }
		public static void ListenerStarted() { ListenerCount.Inc(); }
		public static void ListenerStopped() { ListenerCount.Dec(); }

		public static void SetQueueCapacity(string queue, int capacity)
		{
			QueueCapacity.WithLabels(queue).Set(capacity);
		}

		public static void RecordSelfCheckFailure() { SelfCheckFailures.Inc(); }
		public static void RecordRpcTimeout() { RpcTimeoutTotal.Inc(); }
		public static void RecordRpcSuccess() { RpcSuccessTotal.Inc(); }

		/// <summary>
		/// Counters keep their running total for the life of the process, so tests should compare
		/// values before and after an action rather than expect zero.
		/// </summary>
		internal static double ConnectionCountForTesting { get { return ConnectionCount.Value; } }
		internal static double ChannelCountForTesting { get { return ChannelCount.Value; } }
		internal static double ListenerCountForTesting { get { return ListenerCount.Value; } }
		internal static double SelfCheckFailuresForTesting { get { return SelfCheckFailures.Value; } }
		internal static double RpcTimeoutForTesting { get { return RpcTimeoutTotal.Value; } }
		internal static double RpcSuccessForTesting { get { return RpcSuccessTotal.Value; } }
	}
}
