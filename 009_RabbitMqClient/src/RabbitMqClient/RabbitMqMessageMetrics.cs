/*
 * Records per-queue Prometheus metrics for listener message handling, keyed by queue name. Thread
 * gauges and counters are updated directly by callers. In-flight count, semaphore waiters,
 * concurrency limit and oldest in-flight age are held in a QueueState per queue and copied into
 * gauges only when a scrape runs CollectSaturationMetrics. ProcessingStarted returns a token that
 * the caller hands back to ProcessingFinished, and the token's id ties that finish to the
 * timestamp stored at start.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using Prometheus;

namespace RabbitMqClient
{
	/// <summary>
	/// Prometheus metrics for RabbitMQ listener message processing.
	///
	/// Label is `queue` — stable low-cardinality that pairs correctly with the
	/// per-queue self-check (`evreria_rmq_listener_selfcheck_failures_total`).
	/// </summary>
	public static class RabbitMqMessageMetrics
	{
		private static readonly Gauge ProcessingThreadsGauge = Metrics.CreateGauge(
			"evreria_rmq_listener_processing_threads",
			"Threads executing synchronous listener message processing, including blocking I/O; excludes semaphore admission and queued tasks.",
			new GaugeConfiguration { LabelNames = new[] { "queue" } });

		private static readonly Gauge SemaphoreWaitingThreadsGauge = Metrics.CreateGauge(
			"evreria_rmq_listener_semaphore_waiting_threads",
			"Threads executing synchronous listener semaphore admission; excludes asynchronous waits and concurrency-limit changes.",
			new GaugeConfiguration { LabelNames = new[] { "queue" } });

		private static readonly Counter ReceivedCounter = Metrics.CreateCounter(
			"evreria_rmq_messages_received_total",
			"Messages delivered to an application listener, before semaphore admission.",
			new CounterConfiguration { LabelNames = new[] { "queue" } });

		private static readonly Histogram TotalHandlingHistogram = Metrics.CreateHistogram(
			"evreria_rmq_message_handling_duration_seconds",
			"Total message handling time (queue wait + processing), per queue.",
			new HistogramConfiguration
			{
				LabelNames = new[] { "queue" },
				Buckets = new[] { 0.05, 0.1, 0.25, 0.5, 1, 2, 5, 10, 30, 60, 120, 300 }
			});

		private static readonly Histogram ProcessingHistogram = Metrics.CreateHistogram(
			"evreria_rmq_message_processing_duration_seconds",
			"Message processing time (excluding queue wait), per queue.",
			new HistogramConfiguration
			{
				LabelNames = new[] { "queue" },
				Buckets = new[] { 0.05, 0.1, 0.25, 0.5, 1, 2, 5, 10, 30, 60, 120, 300 }
			});

		private static readonly Gauge InflightGauge = Metrics.CreateGauge(
			"evreria_rmq_listener_inflight",
			"Messages holding a listener processing slot, including work not started by ThreadPool yet.",
			new GaugeConfiguration { LabelNames = new[] { "queue" } });

		private static readonly Gauge SemaphoreWaitersGauge = Metrics.CreateGauge(
			"evreria_rmq_listener_waiters",
			"Messages delivered to a listener and currently waiting for a processing slot.",
			new GaugeConfiguration { LabelNames = new[] { "queue" } });

		private static readonly Gauge ConcurrencyLimitGauge = Metrics.CreateGauge(
			"evreria_rmq_listener_concurrency_limit",
			"Configured processing concurrency limit for a listener.",
			new GaugeConfiguration { LabelNames = new[] { "queue" } });

		private static readonly Gauge OldestInflightGauge = Metrics.CreateGauge(
			"evreria_rmq_listener_oldest_inflight_seconds",
			"Age of the oldest message holding a listener processing slot. Zero when there are no in-flight messages.",
			new GaugeConfiguration { LabelNames = new[] { "queue" } });

		/// <summary>
		/// An entry is added on the first use of a queue name and is never removed, so that queue
		/// appears in every later scrape.
		/// </summary>
		private static readonly ConcurrentDictionary<string, QueueState> QueueStates
			= new ConcurrentDictionary<string, QueueState>();
		/// <summary>
		/// Shared by all queues; Interlocked.Increment gives each started message a distinct id, so
		/// ids never collide inside one queue's StartedAt map.
		/// </summary>
		private static long nextProcessingId;

		private sealed class QueueState
		{
			public int ConcurrencyLimit;
			public int Inflight;
			public int SemaphoreWaiters;
			/// <summary>
			/// Maps a processing id to its Stopwatch timestamp at start; the smallest value gives
			/// the age of the oldest in-flight message.
			/// </summary>
			public readonly ConcurrentDictionary<long, long> StartedAt = new ConcurrentDictionary<long, long>();
		}

		internal readonly struct ProcessingToken
		{
			public ProcessingToken(string queue, long id)
			{
				this.Queue = queue;
				this.Id = id;
			}

			public string Queue { get; }

			public long Id { get; }
		}

		/// <summary>
		/// The callback runs before each collection of the default registry, so the saturation
		/// gauges are refreshed at scrape time rather than on every message.
		/// </summary>
		static RabbitMqMessageMetrics()
		{
			Metrics.DefaultRegistry.AddBeforeCollectCallback(CollectSaturationMetrics);
		}

		internal static void RecordReceived(string queue)
		{
			// Calling WithLabels without changing a value creates the queue's thread-gauge
			// children, so those series exist at zero before any thread starts.
			ProcessingThreadsGauge.WithLabels(queue);
			SemaphoreWaitingThreadsGauge.WithLabels(queue);
			ReceivedCounter.WithLabels(queue).Inc();
		}

		internal static void ProcessingThreadStarted(string queue)
		{
			ProcessingThreadsGauge.WithLabels(queue).Inc();
		}

		internal static void ProcessingThreadFinished(string queue)
		{
			ProcessingThreadsGauge.WithLabels(queue).Dec();
		}

		internal static void SemaphoreWaitingThreadStarted(string queue)
		{
			SemaphoreWaitingThreadsGauge.WithLabels(queue).Inc();
		}

		internal static void SemaphoreWaitingThreadFinished(string queue)
		{
			SemaphoreWaitingThreadsGauge.WithLabels(queue).Dec();
		}

		internal static void SetConcurrencyLimit(string queue, int concurrencyLimit)
		{
			// Only creates the queue state and stores the limit; the limit reaches its gauge at
			// the next scrape.
			GetState(queue, concurrencyLimit);
		}

		internal static void SemaphoreWaitStarted(string queue, int concurrencyLimit)
		{
			// Interlocked is used because several delivery threads can wait on the same queue at
			// once, and Started and Finished calls must pair up or the count stays off.
			Interlocked.Increment(ref GetState(queue, concurrencyLimit).SemaphoreWaiters);
		}

		internal static void SemaphoreWaitFinished(string queue, int concurrencyLimit)
		{
			Interlocked.Decrement(ref GetState(queue, concurrencyLimit).SemaphoreWaiters);
		}

		internal static ProcessingToken ProcessingStarted(string queue, int concurrencyLimit)
		{
			var state = GetState(queue, concurrencyLimit);
			long id = Interlocked.Increment(ref nextProcessingId);
			state.StartedAt[id] = Stopwatch.GetTimestamp();
			Interlocked.Increment(ref state.Inflight);
			return new ProcessingToken(queue, id);
		}

		internal static void ProcessingFinished(ProcessingToken token)
		{
			QueueState state;
			// A queue that GetState never saw has nothing to finish. Inflight is lowered only when
			// the id was still present, so finishing the same token twice lowers it once.
			if (!QueueStates.TryGetValue(token.Queue, out state)) return;
			long startedAt;
			if (state.StartedAt.TryRemove(token.Id, out startedAt))
			{
				Interlocked.Decrement(ref state.Inflight);
			}
		}

		internal static void Observe(string queue, long handlingMs, long processingMs)
		{
			// Durations arrive in milliseconds and are observed in seconds, so 1500 ms is recorded
			// as 1.5 and falls into the 2-second bucket.
			TotalHandlingHistogram.WithLabels(queue).Observe(handlingMs / 1000.0);
			ProcessingHistogram.WithLabels(queue).Observe(processingMs / 1000.0);
		}

		private static QueueState GetState(string queue, int concurrencyLimit)
		{
			var state = QueueStates.GetOrAdd(queue, _ => new QueueState());
			// Every call overwrites the stored limit, so the most recent caller's value is what
			// the next scrape reports.
			Volatile.Write(ref state.ConcurrencyLimit, concurrencyLimit);
			return state;
		}

		private static void CollectSaturationMetrics()
		{
			long now = Stopwatch.GetTimestamp();
			foreach (var entry in QueueStates)
			{
				string queue = entry.Key;
				var state = entry.Value;
				// long.MaxValue survives the loop only when the map is empty, that is when nothing
				// is in flight, which gives zero seconds.
				long oldestStartedAt = long.MaxValue;
				foreach (var startedAt in state.StartedAt.Values)
				{
					if (startedAt < oldestStartedAt) oldestStartedAt = startedAt;
				}

				// Timestamps are in Stopwatch ticks: at a Frequency of 10,000,000 per second, a
				// start 25,000,000 ticks before now gives 2.5 seconds.
				double oldestSeconds = oldestStartedAt == long.MaxValue
					? 0d
					: (now - oldestStartedAt) / (double)Stopwatch.Frequency;

				// Inflight and StartedAt are updated in separate steps, so a single scrape can
				// briefly show a count and an oldest age that cover slightly different sets of
				// messages.
				InflightGauge.WithLabels(queue).Set(Volatile.Read(ref state.Inflight));
				SemaphoreWaitersGauge.WithLabels(queue).Set(Volatile.Read(ref state.SemaphoreWaiters));
				ConcurrencyLimitGauge.WithLabels(queue).Set(Volatile.Read(ref state.ConcurrencyLimit));
				OldestInflightGauge.WithLabels(queue).Set(oldestSeconds);
			}
		}

		// --- Per-queue transport metrics ---------------------------------
		// channel_full_total / connection_reconnect_total are incremented inline.

		private static readonly Gauge QueueDepthGauge = Metrics.CreateGauge(
			"evreria_rmq_queue_depth",
			"Current dispatch channel depth (queued, not yet picked up by a worker), per queue.",
			new GaugeConfiguration { LabelNames = new[] { "queue" } });

		private static readonly Gauge InFlightGauge = Metrics.CreateGauge(
			"evreria_rmq_in_flight_messages",
			"Messages currently being processed (in-flight), per queue.",
			new GaugeConfiguration { LabelNames = new[] { "queue" } });

		private static readonly Counter ChannelFullCounter = Metrics.CreateCounter(
			"evreria_rmq_channel_full_total",
			"Number of deliveries that waited for dispatch channel capacity, counted once per delivery, per queue.",
			new CounterConfiguration { LabelNames = new[] { "queue" } });

		private static readonly Counter ReconnectCounter = Metrics.CreateCounter(
			"evreria_rmq_connection_reconnect_total",
			"Number of RMQ connection reconnect attempts, per queue.",
			new CounterConfiguration { LabelNames = new[] { "queue" } });

		/// <summary>
		/// Set overwrites the per-queue value with whatever the caller passes; nothing here tracks
		/// changes between calls.
		/// </summary>
		internal static void SetQueueDepth(string queue, long depth)
		{
			QueueDepthGauge.WithLabels(queue).Set(depth);
		}

		internal static void SetInFlight(string queue, long count)
		{
			InFlightGauge.WithLabels(queue).Set(count);
		}

		internal static void RecordChannelFull(string queue)
		{
			ChannelFullCounter.WithLabels(queue).Inc();
		}

		internal static void RecordReconnect(string queue)
		{
			ReconnectCounter.WithLabels(queue).Inc();
		}
	}
}
