/*
 * Cache-bypassing pipeline stage that always runs the inner handler and always reports IsMiss as
 * false. After the call, it evicts the order from the shared caches when the request is
 * order-dependent.
 */
using Quarimex.Pos.Contracts.Data;

namespace midaRex.Pos.Common.RequestPipeline;

public class SkipCachingHandler<TRequest, TResponse> : IPosApiHandler<TRequest, (TResponse Result, bool IsMiss)>
{
    private readonly IPosApiHandler<TRequest, TResponse> internalHandler;

    private readonly ISharedCacheProvider cache;

    public SkipCachingHandler(IPosApiHandler<TRequest, TResponse> internalHandler, ISharedCacheProvider cache)
    {
        this.internalHandler = internalHandler;
        this.cache = cache;
    }

    public (TResponse Result, bool IsMiss) Handle(TRequest request, params object[] p)
    {
        (TResponse, bool) result = (internalHandler.Handle(request), IsMiss: false);
        // Eviction runs only after the inner handler has returned; if the handler throws, the
        // caches are left untouched.
        if (request is IOrderDependentPosCacheRequest posCacheRequest)
        {
            cache.RemoveOrderFromCaches(posCacheRequest);
        }
        return result;
    }
}
