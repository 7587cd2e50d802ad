/*
 * Calls an inner handler. When the request depends on an order, the call runs while the shared
 * cache's order lock is held; any other request runs without the lock.
 */
using Quarimex.Pos.Contracts.Data;

namespace midaRex.Pos.Common.RequestPipeline
{
    public class ConditionalOrderLockHandler<TRequest, TResponse> : IPosApiHandler<TRequest, TResponse>
    {
        private readonly IPosApiHandler<TRequest, TResponse> innerHandler;
        private readonly ISharedCacheProvider cache;

        public ConditionalOrderLockHandler(IPosApiHandler<TRequest, TResponse> innerHandler, ISharedCacheProvider cache)
        {
            this.innerHandler = innerHandler;
            this.cache = cache;            
        }

        public TResponse Handle(TRequest request, params object[] p)
        {
            if (request is IOrderDependentPosCacheRequest order)
            {
                // The using block disposes the lock object whether the inner call returns or
                // throws, so the lock covers only that call.
                using (cache.LockOrder(order))
                {
                    return innerHandler.Handle(request);
                }
            }

            return innerHandler.Handle(request);
        }
    }
}
