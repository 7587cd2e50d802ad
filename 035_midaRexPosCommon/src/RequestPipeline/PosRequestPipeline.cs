/*
 * Request pipeline contracts. A builder turns handlers that take a call context plus a request
 * into handlers that take the request alone. A shared cache stores responses for cacheable
 * requests.
 */
using Quarimex.Pos.Contracts.Data;
using System;

namespace midaRex.Pos.Common.RequestPipeline
{
    public interface IPosApiPipelineBuilder
    {
        /// <summary>
        /// Cached variant, restricted to requests implementing IPosCachedRequest.
        /// </summary>
        IPosApiHandler<TRequest, TResponse>
            WrapHandlerCached<TRequest, TResponse>(IPosApiHandler<Tuple<CallContext, TRequest>, TResponse> internalHandler, string methodName, string frontErrorMessage)
            where TRequest : IPosCachedRequest;

        IPosApiHandler<TRequest, TResponse> WrapHandler<TRequest, TResponse>(IPosApiHandler<Tuple<CallContext, TRequest>, TResponse> internalHandler, string methodName, string frontErrorMessage);

        /// <summary>
        /// Like WrapHandler, but the handler's transaction is never committed, for calls that only
        /// compute an answer.
        /// </summary>
        IPosApiHandler<TRequest, TResponse> WrapHandlerWithoutCommit<TRequest, TResponse>(IPosApiHandler<Tuple<CallContext, TRequest>, TResponse> internalHandler, string methodName, string frontErrorMessage);
    }

    public interface IPosApiHandler<TRequest, TResponse>
    {
        TResponse Handle(TRequest request, params object[] p);
    }

    public interface ISharedCacheProvider
    {
        bool TryGet<TRequest, TResponse>(TRequest request, out TResponse cachedResponse) where TRequest : IPosCachedRequest;

        /// <summary>
        /// The generic order is response then request, the reverse of TryGet, so explicit type
        /// arguments must follow it.
        /// </summary>
        TResponse Set<TResponse, TRequest>(TRequest request, TResponse handle) where TRequest : IPosCachedRequest;

        void RemoveOrderFromCaches(IOrderDependentPosCacheRequest orderDependentRequest);

        /// <summary>
        /// Returns an IDisposable, so a caller holds the order lock until it disposes the result,
        /// typically via a using block.
        /// </summary>
        IDisposable LockOrder(IOrderDependentPosCacheRequest orderDependentRequest);

        void ResetCaches();
    }
}
