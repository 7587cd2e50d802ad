using System;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;

namespace Quarimex.Pos.Host
{
    /// <summary>
    /// Mono answers an error thrown by a message inspector without asking the error handlers for
    /// the fault (the caller gets a bare 200 or 500). There the inspector leaves its error in the
    /// message properties, and this invoker throws it in place of the operation, the way an
    /// operation's own errors reach the error handlers.
    /// </summary>
    public sealed class DeferredRejectionInvoker : IOperationInvoker
    {
        public const string RejectionProperty = "Quarimex.Pos.Host.Rejection";

        public static readonly bool IsNeeded = Type.GetType("Mono.Runtime") != null;

        private readonly IOperationInvoker inner;

        public DeferredRejectionInvoker(IOperationInvoker inner)
        {
            this.inner = inner;
        }

        public bool IsSynchronous => inner.IsSynchronous;

        public object[] AllocateInputs() => inner.AllocateInputs();

        public object Invoke(object instance, object[] inputs, out object[] outputs)
        {
            ThrowRejection();
            return inner.Invoke(instance, inputs, out outputs);
        }

        public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state)
        {
            ThrowRejection();
            return inner.InvokeBegin(instance, inputs, callback, state);
        }

        public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result) => inner.InvokeEnd(instance, out outputs, result);

        private static void ThrowRejection()
        {
            if (OperationContext.Current.IncomingMessageProperties.TryGetValue(RejectionProperty, out var rejection))
                throw new TargetInvocationException((Exception)rejection);
        }
    }
}
