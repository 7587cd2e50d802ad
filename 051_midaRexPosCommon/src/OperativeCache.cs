using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;

using Quarimex.Pos.Contracts.Data;

using jalneLio.Common;

namespace midaRex.Pos.Common
{
	/// <summary>
	/// Кэширует ответы для операций, оперативно выполняющихся на Store или Main
	/// <see cref="IPosCachedRequest.RequestId"/>
	/// Позволяет защититься от клиента, который отправил запрос, не получил ответа, и зациклился
	/// на переотправке запроса (с тем же самым id).
	/// </summary>
	internal class OperativeCache<TResponse> : IOrderDependentCache
	{
		private readonly ConcurrentDictionary<Guid, TimedResponse> cache = new ConcurrentDictionary<Guid, TimedResponse>();
		private readonly TimeSpan? cacheTtl;
		private readonly TimeSpan timeForCleaning = TimeSpan.FromSeconds(CleanTimeSec);
		private volatile int entriesPlacedSinceLastCleanse;
		private const short CleanTimeSec = 30;
		private const int EntriesPlacedBeforeCleaning = 50;
		private volatile bool isCleaning;
		private readonly object cleaningLock = new object();
		private DateTime whenCleaningRequested = SystemTime.Now.AddSeconds(-CleanTimeSec);

		/// <param name="cacheTtl">
		/// Если null - кэширование отключено.
		/// </param>
		public OperativeCache(TimeSpan? cacheTtl)
		{
			this.cacheTtl = cacheTtl;
		}

		/// <summary>
		/// Проверка на то, что в кэше лежит ответ, соответствующий данному запросу
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="cachedResponse">Ответ из кэша</param>
		public bool TryGetCachedResponse(IPosCachedRequest request, out TResponse cachedResponse)
		{
			cachedResponse = default(TResponse);
			if (!cacheTtl.HasValue)
			{
				return false;
			}

			// A hit also requires the stored request to equal the incoming one, so a reused id
			// carrying a different request is not answered from the cache.
			if (cache.TryGetValue(request.RequestId, out var timedResponse) && timedResponse.Request.Equals(request))
			{
				// Example: with a TTL of 10 s, an entry stored at 12:00:00 is served until
				// 12:00:10 and missed after that. An expired entry also triggers a cleanup
				// request.
				if (timedResponse.Timestamp + cacheTtl.Value < SystemTime.Now)
				{
					RequestCashCleanup();
					return false;
				}

				cachedResponse = timedResponse.Response;
				return true;
			}

			return false;
		}

		public void Set(IPosCachedRequest request, TResponse value)
		{
			if (!cacheTtl.HasValue)
			{
				return;
			}

			cache[request.RequestId] = new TimedResponse(SystemTime.Now, request, value);

			// A cleanup is requested once more than 50 entries have been stored since the last
			// cleanup; the counter resets only after a cleanup finishes.
			if (Interlocked.Increment(ref entriesPlacedSinceLastCleanse) > EntriesPlacedBeforeCleaning)
			{
				RequestCashCleanup();
			}
		}

		public void Remove(IOrderDependentPosCacheRequest request)
		{
			if (!cacheTtl.HasValue)
			{
				return;
			}

			// Removes the entry keyed by the order id, so it only takes effect where request ids
			// equal order ids.
			cache.TryRemove(request.OrderId, out var _);
		}

		public void Reset()
		{
			if (!cacheTtl.HasValue)
			{
				return;
			}

			cache.Clear();
		}

		/// <summary>
		/// Запускает очистку кэша в отдельном потке, если очистка не запущена или только что отработала.
		/// </summary>
		private void RequestCashCleanup()
		{
			if (isCleaning)
			{
				return;
			}

			// At most one cleanup is started every 30 s; the initial timestamp is 30 s in the
			// past, so the first request is allowed at once.
			if (SystemTime.Now - timeForCleaning < whenCleaningRequested)
			{
				return;
			}

			// Прерываем очистку, если параллельный поток в нее уже вошел. Оптимизация, на случай долгого CleanupCache.
			if (!Monitor.TryEnter(cleaningLock))
			{
				return;
			}

			try
			{
				// Повторная проверка в последний момент.
				if (isCleaning || SystemTime.Now - timeForCleaning < whenCleaningRequested)
				{
					return;
				}

				// The timestamp is set before the task starts, so repeated calls within 30 s
				// return early even while the task is still queued.
				whenCleaningRequested = SystemTime.Now;

				Task.Factory.StartLong(CleanupCache);
			}
			finally
			{
				Monitor.Exit(cleaningLock);
			}
		}

		private void CleanupCache()
		{
			// Checked again inside the lock because the task may start after another cleanup has
			// already begun.
			if (isCleaning || !cacheTtl.HasValue)
			{
				return;
			}

			lock(cleaningLock)
			{
				if (isCleaning)
				{
					return;
				}

				isCleaning = true;
			}

			try
			{
				// Entries exactly TTL old are removed here, while lookups treat them as still
				// valid.
				var outdatedTimestamp = SystemTime.Now.Add(-cacheTtl.Value);

				lock (cache)
				{
					foreach (var key in cache.Where(c => c.Value.Timestamp <= outdatedTimestamp).Select(c => c.Key).ToArray())
					{
						cache.TryRemove(key, out var _);
					}

					entriesPlacedSinceLastCleanse = 0;
				}
			}
			finally
			{
				isCleaning = false;
			}
		}

		private struct TimedResponse
		{
			public TimedResponse(DateTime timestamp, IPosCachedRequest request, TResponse response) : this()
			{
				Request = request;
				Response = response;
				Timestamp = timestamp;
			}

			public DateTime Timestamp { get; }

			public IPosCachedRequest Request { get; }

			public TResponse Response { get; }
		}
	}
}
