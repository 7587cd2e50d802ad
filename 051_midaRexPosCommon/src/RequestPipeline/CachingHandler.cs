using Quarimex.Pos.Contracts.Data;
using midaRex.Pos.Common.Services;
using jalneLio.Common.Logging;
using System;

namespace midaRex.Pos.Common.RequestPipeline
{
    /// <summary>
    /// Обработчик, кэширующий результаты запросов.
    /// </summary>
    /// <typeparam name="TRequest">Тип входящего запроса, должен реализовывать IPosCachedRequest.</typeparam>
    /// <typeparam name="TResponse">Тип ответа.</typeparam>
    public class CachingHandler<TRequest, TResponse> : IPosApiHandler<TRequest, ValueTuple<TResponse, bool>>
        where TRequest : IPosCachedRequest
    {
        private readonly IPosApiHandler<TRequest, TResponse> innerHandler;
        private readonly ILog log;
        private readonly ISharedCacheProvider cache;
        private readonly string methodName;

        public CachingHandler(IPosApiHandler<TRequest, TResponse> innerHandler, ILog log, ISharedCacheProvider cache, string methodName)
        {
            this.innerHandler = innerHandler;
            this.log = log;
            this.cache = cache;
            this.methodName = methodName;
        }

        /// <summary>
        /// Обработчик с поддержкой кэширования ответа.
        /// </summary>
        public ValueTuple<TResponse, bool> Handle(TRequest request, params object[] p)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request), "Invalid request format. Please update your POS server to the latest version.");
            }

            // A cache hit returns true in the second item and never calls the inner handler.
            if (cache.TryGet(request, out TResponse result))
            {
                log.DebugFormat("Method {0} ({1}) was resolved from cache{2}.", methodName, request.RequestId, BaseQuarimexPosService.TerminalIdForLog);
                return new ValueTuple<TResponse, bool>(result, true);
            }

            // Cached entries for the order are dropped under the lock, so a result that another
            // request for that order writes while this one waits cannot survive as a stale one.
            if (request is IOrderDependentPosCacheRequest order)
            {
                // The inner call and the cache write happen under the per-order lock, so requests
                // for the same order run one at a time.
                using (cache.LockOrder(order))
                {
                    cache.RemoveOrderFromCaches(order);
                    return new ValueTuple<TResponse, bool>(
                        cache.Set(request, innerHandler.Handle(request)),
                        false);
                }
            }

            // Requests not tied to an order are neither locked nor invalidate other entries.
            return new ValueTuple<TResponse, bool>(
                cache.Set(request, innerHandler.Handle(request)), false);
        }
    }
}
