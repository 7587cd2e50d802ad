using System;

namespace midaRex.Pos.Synchronization.Jobs
{
	/// <summary>
	/// Следующий интервал плавающей синхронизации обмена с облаком: пауза не меньше минимальной,
	/// к ней добавляется случайный джиттер, чтобы кассы не уходили в облако одновременно. Следующий
	/// прогон назначается после окончания текущего.
	/// </summary>
	public sealed class SyncScheduleProvider : ISyncScheduleProvider
	{
		/// <summary>
		/// Минимальная пауза между выполнениями синхронизации обмена с облаком.
		/// </summary>
		public static readonly TimeSpan MinimumInterval = TimeSpan.FromSeconds(240d);

		/// <summary>
		/// Случайная добавка к паузе, распределяет кассы во времени и избегает одновременных запросов.
		/// </summary>
		public static readonly TimeSpan MaxJitter = TimeSpan.FromSeconds(120d);

		/// <summary>
		/// Верхняя граница паузы между прогонами.
		/// </summary>
		public static readonly TimeSpan MaximumInterval = TimeSpan.FromMinutes(30d);

		private readonly Random random;
		private readonly int maxJitterSeconds;
		private readonly object sync = new object();

		public SyncScheduleProvider()
			: this(MaxJitter, new Random())
		{
		}

		public SyncScheduleProvider(TimeSpan maxJitter, Random random)
		{
			if (maxJitter < TimeSpan.Zero)
				throw new ArgumentOutOfRangeException(nameof(maxJitter), maxJitter, "Jitter cannot be negative.");

			this.random = random ?? throw new ArgumentNullException(nameof(random));
			// Capped so that the +1 below cannot overflow.
			maxJitterSeconds = (int)Math.Min(maxJitter.TotalSeconds, int.MaxValue - 1);
		}

		public TimeSpan GetNextInterval()
		{
			int jitterSeconds;
			lock (sync)
			{
				// Random is not thread-safe, so the draw is locked.
				jitterSeconds = random.Next(0, maxJitterSeconds + 1);
			}

			// With the defaults this gives 240 to 360 s; the 30 min ceiling only matters with a
			// larger custom jitter.
			var interval = MinimumInterval + TimeSpan.FromSeconds(jitterSeconds);
			return interval > MaximumInterval ? MaximumInterval : interval;
		}
	}
}
