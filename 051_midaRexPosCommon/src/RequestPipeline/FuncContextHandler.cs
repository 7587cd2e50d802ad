/*
 * Adapts a delegate into a handler that takes a call context and request pair, so a plain function
 * can be the innermost step behind a context-wrapping handler. The overloads that take a session
 * pass only the context's session. WrapAction turns an action into a handler that returns true
 * once the action finishes.
 */
using jalneLio.Common.Domain.DAL;
using NHibernate;
using System;

namespace midaRex.Pos.Common.RequestPipeline
{
    public class FuncContextHandler<TRequest, TResponse> : IPosApiHandler<Tuple<CallContext, TRequest>, TResponse>
    {
        private readonly Func<CallContext, TRequest, TResponse> funcInternal;

        public FuncContextHandler(Func<CallContext, TRequest, TResponse> funcInternal)
        {
            this.funcInternal = funcInternal;
        }

        public FuncContextHandler(Func<ISession, TRequest, TResponse> funcInternal)
        {
            // The context is unwrapped on each call, so the function sees the session of the
            // context it is given.
            this.funcInternal = (ctx, r) => funcInternal(ctx.Session, r);
        }

        public static FuncContextHandler<TRequest, bool> WrapAction(Action<CallContext, TRequest> actionInternal)
        {
            return new FuncContextHandler<TRequest, bool>((ctx, r) =>
            {
                actionInternal(ctx, r);
                return true;
            });
        }

        public static FuncContextHandler<TRequest, bool> WrapAction(Action<ISession, TRequest> actionInternal)
        {
            return new FuncContextHandler<TRequest, bool>((ctx, r) =>
            {
                actionInternal(ctx.Session, r);
                return true;
            });
        }
        
        public TResponse Handle(Tuple<CallContext, TRequest> request, params object[] p)
        {
            // Item1 is the call context and Item2 is the request; the extra parameters are
            // ignored.
            return funcInternal(request.Item1, request.Item2);
        }
    }
}
