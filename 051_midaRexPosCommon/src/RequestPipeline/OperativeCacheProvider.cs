/*
 * Keeps one response cache for each request-type and response-type pair, created on first use with
 * a shared TTL, together with a lock object for each order id. Callers use LockOrder to serialize
 * work on one order. RemoveOrderFromCaches and ResetCaches act on every cache created so far. Each
 * successful lock schedules removal of that order's lock object five minutes later. If removal
 * races with an acquisition, LockOrder sees that the stored object changed, logs a monitoring
 * warning, releases its lock and tries again.
 */
namespace midaRex.Pos.Common.RequestPipeline
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Quarimex.Pos.Contracts.Data;
    using Quarimex.Pos.Domain.BO.Monitoring;
    using static Quarimex.Pos.Domain.Repositories;
    using jalneLio.Common;
    using jalneLio.Common.Domain.DAL;

    public class OperativeCacheProvider : ISharedCacheProvider
    {
        /// <summary>
        /// Only the object currently stored for an order counts as its lock, because cleanup can
        /// remove the entry and a later GetOrAdd then creates a new object.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, object> orderIdLocks = new ConcurrentDictionary<Guid, object>();
        /// <summary>
        /// Caches are stored under the non-generic interface; the key includes the response type,
        /// so the casts in TryGet and Set always match the OperativeCache&lt;TResponse&gt; that the
        /// factory created.
        /// </summary>
        private readonly ConcurrentDictionary<(Type requestType, Type responseType), IOrderDependentCache> caches = new ConcurrentDictionary<(Type requestType, Type responseType), IOrderDependentCache>();
        private readonly ISessionManager sessionManager;
        private readonly TimeSpan? cacheTtl;

        public OperativeCacheProvider(ISessionManager sessionManager, TimeSpan? cacheTtl)
        {
            this.sessionManager = sessionManager;
            this.cacheTtl = cacheTtl;
        }

        public bool TryGet<TRequest, TResponse>(TRequest request, out TResponse cachedResponse) where TRequest : IPosCachedRequest
        {
            cachedResponse = default (TResponse);
            // The first lookup for a type pair creates an empty cache, so it returns a miss rather
            // than failing.
            return ((OperativeCache<TResponse>) this.caches.GetOrAdd((typeof(TRequest), typeof(TResponse)), _ => new OperativeCache<TResponse>(this.cacheTtl))).TryGetCachedResponse(request, out cachedResponse);
        }

        public TResponse Set<TResponse, TRequest>(TRequest request, TResponse response) where TRequest : IPosCachedRequest
        {
            ((OperativeCache<TResponse>) this.caches.GetOrAdd((typeof(TRequest), typeof(TResponse)), _ => new OperativeCache<TResponse>(this.cacheTtl))).Set(request, response);
            // The same response is returned, so callers can cache and return a value in one
            // expression.
            return response;
        }

        public void RemoveOrderFromCaches(IOrderDependentPosCacheRequest request)
        {
            // ToArray takes a snapshot, so caches added during the loop do not disturb it and are
            // not cleared.
            foreach (IOrderDependentCache cache in this.caches.Values.ToArray())
                cache.Remove(request);
        }

        public IDisposable LockOrder(IOrderDependentPosCacheRequest request)
        {
            object orderLockObject = this.orderIdLocks.GetOrAdd(request.OrderId, _ => new object());
            DisposableLock lockAcquired = new DisposableLock(orderLockObject);
            
            // Если за время создания объекта lock'а и его сохранения в списке, он там не обнаружен, 
            // или его относительно чего заменили, то не смогли захватить корректный lock
            if (!this.orderIdLocks.TryGetValue(request.OrderId, out object objectInDictionary) || objectInDictionary != orderLockObject)
            {
                LogWarningToBizAsync("Lock acquisition failed due to change of lock object");

                lockAcquired.Dispose();
                
                // On retry, GetOrAdd returns the current object or creates a fresh one, so the
                // call repeats only while the entry keeps changing underneath it.
                return LockOrder(request);
            }
            else
            {
                // Every successful acquisition schedules its own cleanup, so several cleanups can
                // be pending for the same order.
                Task.Factory.StartLong(() => TryCleanupOrderLockObject(request.OrderId));
            }
            return lockAcquired;
        }

        private async Task TryCleanupOrderLockObject(Guid orderId)
        {
            // Удаление объектов блокировки для заказов, которые уже не используются.
            await Task.Delay(TimeSpan.FromMinutes(5));

            if (this.orderIdLocks.TryGetValue(orderId, out object lockObject))
            {
                // Cleanup waits for any current holder before removing. A caller that locked the
                // old object after removal sees the mismatch above and retries.
                lock (lockObject)
                {
                    // Removal is by key, so it removes whatever object is stored for the order at
                    // that moment.
                    this.orderIdLocks.TryRemove(orderId, out object _);
                }
            }
        }

        private void LogWarningToBizAsync(string warningMessage)
        {
           // The message is passed as task state and written in its own transaction on a
           // background task, so LockOrder does not wait for the monitoring write.
           Task.Factory.StartLong(warningMessage, message =>
            {
                this.sessionManager.RunTransacted(session =>
                {
                    var info = new LogWarningEvent()
                    {
                        Message = message
                    };

                    Quarimex.Pos.Domain.Repositories.MonitoringEvent.Add(session, new MonitoringEvent(EventType.LogWarningEvent, info.ToJson()));
                });
            });
        }

        public void ResetCaches()
        {
            // Each cache is reset in place; the type-pair entries stay, so later calls reuse the
            // same cache objects.
            Array.ForEach(this.caches.Values.ToArray(), x => x.Reset());
        }
    }
}
