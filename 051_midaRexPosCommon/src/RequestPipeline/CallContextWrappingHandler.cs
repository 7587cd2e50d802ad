/*
 * Runs an inner handler inside a database transaction opened by the session manager, after
 * checking that both the POS settings and the organization settings exist. The inner handler
 * receives the request paired with a call context built from that same session, so its work uses
 * this transaction. Derived handlers override Handle to choose another transaction mode and reuse
 * the settings check.
 */
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Hibernate;
using NHibernate;
using System;

namespace midaRex.Pos.Common.RequestPipeline
{
    public class CallContextWrappingHandler<TRequest, TResponse> : IPosApiHandler<TRequest, TResponse>
    {
        /// <summary>
        /// Takes the call context and the request as one tuple, so any handler that needs the
        /// session can sit behind this wrapper.
        /// </summary>
        protected readonly IPosApiHandler<Tuple<CallContext, TRequest>, TResponse> innerHandler;
        protected readonly ISessionManager sessionManager;

        /// <summary>
        /// Конструктор класса, создающий экземпляр обработчика.
        /// </summary>
        /// <param name="innerHandler">Внутренний обработчик, выполняющий фактическую работу.</param>
        /// <param name="sessionManager">сессия для работы с БД.</param>
        public CallContextWrappingHandler(
            IPosApiHandler<Tuple<CallContext, TRequest>, TResponse> innerHandler,
            ISessionManager sessionManager)
        {
            this.innerHandler = innerHandler;
            this.sessionManager = sessionManager;
        }
        
        /// <summary>
        /// Базовый обработчик, передающий сессию и параметры в обработчик.
        /// </summary>
        /// <param name="request">строка-запрос.</param>
        /// <param name="p">параметры запроса.</param>
        /// <returns>результат обработки запроса.</returns>
        public virtual TResponse Handle(TRequest request, params object[] p)
        {
            // The settings check, the context creation and the inner call all run inside the one
            // transacted callback, so they share one session.
            return sessionManager.CallTransacted(session =>
            {
                CheckSettingsExists(session);

                var ctx = CallContext.Create(session);
                // The extra parameters p are not passed on; the inner handler gets only the tuple.
                return innerHandler.Handle(new Tuple<CallContext, TRequest>(ctx, request));
            });
        }

        /// <summary>
        /// PosSettings is checked first, so a database with neither settings row reports the
        /// missing PosSettings. Either missing row throws BusinessProcessException before the inner
        /// handler runs.
        /// </summary>
        protected static void CheckSettingsExists(ISession session)
        {
            if (session.TryGetSingleton<PosSettings>() == null)
            {
                throw new BusinessProcessException("PosSettings does not exist. Check your connection settings with POS.", Resources.PosSettingsDoesNotExist);
            }

            if (OrganizationSettingsManager.TryGetSettings(session) == null)
            {
                throw new BusinessProcessException("OrganizationSettings does not exist. You need to run POS synchronization at first.", Resources.SynchronizationIsRequired);
            }
        }
    }
}
