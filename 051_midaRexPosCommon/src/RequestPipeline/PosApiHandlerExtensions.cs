/*
 * Fluent extension methods that build an IPosApiHandler pipeline by wrapping one handler in
 * another, each returning the matching wrapper class. The type signatures fix how the layers fit
 * together. The call-context wrappers turn a handler that takes a (CallContext, request) tuple
 * into one that takes the bare request. The caching and skip-caching wrappers change the response
 * into a (Result, IsMiss) pair, and the execution-time wrapper takes that pair and returns the
 * plain response again, so it must sit outside a caching layer.
 */
using System;
using Quarimex.Pos.Contracts.Data;
using midaRex.Pos.Synchronization.Metrics;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;

namespace midaRex.Pos.Common.RequestPipeline;

public static class PosApiHandlerExtensions
{
    public static IPosApiHandler<TRequest, TResponse> WrapCallContext<TRequest, TResponse>(this IPosApiHandler<Tuple<CallContext, TRequest>, TResponse> internalHandler, ISessionManager sessionManager)
    {
        return new CallContextWrappingHandler<TRequest, TResponse>(internalHandler, sessionManager);
    }

    public static IPosApiHandler<TRequest, TResponse> WrapCallWithoutCommitContext<TRequest, TResponse>(this IPosApiHandler<Tuple<CallContext, TRequest>, TResponse> internalHandler, ISessionManager sessionManager)
    {
        return new CallWithoutCommitWrappingHandler<TRequest, TResponse>(internalHandler, sessionManager);
    }

    /// <summary>
    /// Only requests that implement IPosCachedRequest can be wrapped for caching;
    /// WrapSkipCachingHandler has no such constraint.
    /// </summary>
    public static IPosApiHandler<TRequest, (TResponse Result, bool IsMiss)> WrapCachingHandler<TRequest, TResponse>(this IPosApiHandler<TRequest, TResponse> internalHandler, ILog log, ISharedCacheProvider cacheProvider, string methodName) where TRequest : IPosCachedRequest
    {
        return new CachingHandler<TRequest, TResponse>(internalHandler, log, cacheProvider, methodName);
    }

    public static IPosApiHandler<TRequest, (TResponse Result, bool IsMiss)> WrapSkipCachingHandler<TRequest, TResponse>(this IPosApiHandler<TRequest, TResponse> internalHandler, ISharedCacheProvider cacheProvider)
    {
        return new SkipCachingHandler<TRequest, TResponse>(internalHandler, cacheProvider);
    }

    /// <summary>
    /// This wrapper also receives the session manager and metric service, besides the log and
    /// method name.
    /// </summary>
    public static IPosApiHandler<TRequest, TResponse> WrapExecutionTimeHandler<TRequest, TResponse>(this IPosApiHandler<TRequest, (TResponse Result, bool IsMiss)> internalHandler, ILog log, string methodName, IExecTimeMetricService metricService, ISessionManager sessionManager)
    {
        return new LogExecutionTimeHandler<TRequest, TResponse>(internalHandler, log, methodName, metricService, sessionManager);
    }

    /// <summary>
    /// Leaves the request and response types unchanged, so the order lock can be placed at any
    /// layer of the chain.
    /// </summary>
    public static IPosApiHandler<TRequest, TResponse> WrapTypeConditionalLock<TRequest, TResponse>(this IPosApiHandler<TRequest, TResponse> internalHandler, ISharedCacheProvider cache)
    {
        return new ConditionalOrderLockHandler<TRequest, TResponse>(internalHandler, cache);
    }

}
