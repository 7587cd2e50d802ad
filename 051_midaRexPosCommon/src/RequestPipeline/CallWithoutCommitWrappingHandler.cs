using jalneLio.Common.Domain.DAL;
using NHibernate;
using System;

namespace midaRex.Pos.Common.RequestPipeline
{
    /// <summary>
    /// Обработчик с обертыванием транзакций, но без коммита.
    /// </summary>
    public class CallWithoutCommitWrappingHandler<TRequest, TResponse> : CallContextWrappingHandler<TRequest, TResponse>
    {
        /// <summary>
        /// Конструктор класса, создающий экземпляр обработчика с оберткой.
        /// </summary>
        /// <param name="innerHandler">Внутренний обработчик, выполняющий фактическую работу.</param>
        /// <param name="sessionManager">сессия для работы с БД.</param>
        public CallWithoutCommitWrappingHandler(
            IPosApiHandler<Tuple<CallContext, TRequest>, TResponse> innerHandler,
            ISessionManager sessionManager)
            : base(innerHandler, sessionManager)
        {
        }

        /// <summary>
        /// Обработчик с транзакцией без коммита.
        /// </summary>
        /// <param name="request">строка-запрос.</param>
        /// <param name="p">параметры запроса.</param>
        /// <returns>результат обработки запроса.</returns>
        public override TResponse Handle(TRequest request, params object[] p)
        {
            // Same flow as the base class, but the transaction is never committed, so changes made
            // by the inner handler are not persisted.
            return sessionManager.CallInNewTransactionWithoutCommit(session =>
            {
                CheckSettingsExists(session);

                var ctx = CallContext.Create(session);
                return innerHandler.Handle(new Tuple<CallContext, TRequest>(ctx, request));
            });
        }
    }
}
