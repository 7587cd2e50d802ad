/*
 * Base for service controllers that run a request body inside a Hibernate transaction and turn any
 * failure into a WCF web fault. The transacted helpers first check, in the same session, that
 * PosSettings and OrganizationSettings exist, and only then call the caller's delegate. The plain
 * helpers skip both the session and that check. Every caught exception goes through WrapException,
 * which logs it and maps it by type onto a WebFaultException carrying a QuarimexServiceFault;
 * communication and API exceptions are rethrown as they are. A subclass can supply a different
 * session manager by overriding GetSessionManager.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;
using Quarimex.Pos.Contracts.Exceptions;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Converters;
using Quarimex.Pos.Host.Properties;
using jalneLio.Common;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.Hibernate.Exceptions;
using jalneLio.Common.Logging;
using jalneLio.Service.Contracts.Front.Exceptions;
using NHibernate;

namespace Quarimex.Pos.Host
{
    public abstract class BaseQuarimexController
    {
        /// <summary>
        /// Static and typed to the base class, so every derived controller shares this logger and
        /// its entries name the base type, not the concrete controller.
        /// </summary>
        protected static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(BaseQuarimexController));

        private readonly HibernateSessionManager sessionManager;

        protected BaseQuarimexController(HibernateSessionManager sessionManager)
        {
            this.sessionManager = sessionManager;
        }

        protected static string TerminalIdForLog
        {
            get
            {
                var terminalId = ThreadLocalCollection.GetValueOrDefault(ThreadLocalCollection.TerminalIdPropertyName);
                // Meant to be appended to log text: it yields ", terminalId 17" when the current
                // thread holds terminal id 17, and null otherwise, which string concatenation
                // turns into nothing.
                return terminalId != null ? $", terminalId {terminalId}" : null;
            }
        }

        /// <summary>
        /// Virtual so a subclass can return another manager; the transacted helpers below get their
        /// session manager only through this method.
        /// </summary>
        protected virtual HibernateSessionManager GetSessionManager()
        {
            return sessionManager;
        }

        protected void RunTransactedWrapException(Action<ISession> action, string frontErrorMessage, params object[] p)
        {
            try
            {
                GetSessionManager().RunTransacted(session =>
                {
                    // The check runs inside the same transaction and before the delegate, so a
                    // missing PosSettings or OrganizationSettings stops the call before any work
                    // is done and comes back as a business fault.
                    ValidateSettings(session);
                    action(session);
                });
            }
            catch (Exception e)
            {
                throw WrapException(e, frontErrorMessage, p);
            }
        }

        protected TResult CallTransactedWrapException<TResult>(Func<ISession, TResult> func, string frontErrorMessage, params object[] p)
        {
            try
            {
                // Same order as RunTransactedWrapException, except that the delegate's result is
                // returned out of the transaction.
                return GetSessionManager().CallTransacted(session =>
                {
                    ValidateSettings(session);
                    return func(session);
                });
            }
            catch (Exception e)
            {
                throw WrapException(e, frontErrorMessage, p);
            }
        }

        protected void RunTransactedCallContextWrapException(Action<CallContext> action, string frontErrorMessage, params object[] p)
        {
            // Hands the action a CallContext built from the transacted session instead of the raw
            // session; validation and exception wrapping are those of RunTransactedWrapException.
            RunTransactedWrapException(session => action(CallContext.Create(session)), frontErrorMessage, p);
        }

        protected TResult CallTransactedCallContextWrapException<TResult>(Func<CallContext, TResult> func, string frontErrorMessage, params object[] p)
        {
            return CallTransactedWrapException(session => func(CallContext.Create(session)), frontErrorMessage, p);
        }

        /// <summary>
        /// No session and no settings check here; only the exception mapping is applied.
        /// </summary>
        protected void RunWrapException(Action action, string frontErrorMessage, params object[] p)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                throw WrapException(e, frontErrorMessage, p);
            }
        }

        protected TResult CallWrapException<TResult>(Func<TResult> func, string frontErrorMessage, params object[] p)
        {
            try
            {
                return func();
            }
            catch (Exception e)
            {
                throw WrapException(e, frontErrorMessage, p);
            }
        }

        protected void ValidateSettings(ISession session)
        {
            // PosSettings is checked first, so when both singletons are missing the caller is told
            // to check the connection settings, not to run synchronization.
            if (session.TryGetSingleton<PosSettings>() == null)
            {
                throw new BusinessProcessException($"{nameof(PosSettings)} does not exist. Check your connection settings with POS.", Resources.PosSettingsDoesNotExist);
            }

            if (session.TryGetSingleton<OrganizationSettings>() == null)
            {
                throw new BusinessProcessException($"{nameof(OrganizationSettings)} does not exist. You need to run POS synchronization at first.", Resources.SynchronizationIsRequired);
            }
        }

        /// <summary>
        /// frontErrorMessage, formatted with p by Util.GetMessage, becomes the main user-facing
        /// text of the fault. Every exception is first logged as a warning, and data-access and
        /// unexpected ones are logged again as errors.
        /// </summary>
        private static Exception WrapException(Exception e, string frontErrorMessage, params object[] p)
        {
            string frontMessage = Util.GetMessage(frontErrorMessage, p);

            Log.Warn(e.Message, e);

            switch (e)
            {
                case DataAccessException exception:
                    Log.Error("DataAccessException while calling to POS API", e);
                    return CreateFaultException(e.Message, frontMessage, exception.EndUserMessage, e);
                case BusinessProcessException exception:
                    return CreateFaultException(e.Message, frontMessage, exception.EndUserMessage, e);
                // WebFaultException derives from FaultException and so from
                // CommunicationException, so a fault built by an inner wrapped call passes through
                // unchanged instead of being wrapped twice.
                case CommunicationException _:
                case ApiException _:
                    return e;
                default:
                    Log.Error("Unexpected exception while calling to POS API", e);
                    // Unknown exception types supply no end-user detail, so the fault text is only
                    // the main front message.
                    return CreateFaultException($"Unexpected exception. {e.Message}", frontMessage, string.Empty, e);
            }
        }

        private static WebFaultException<QuarimexServiceFault> CreateFaultExceptionDefault(string errorMessage, string mainFrontMessage, string frontMessage, Exception exception)
        {
            // Puts a line break before frontMessage only when it is non-empty: main "Save failed"
            // with detail "Shift closed" gives the two texts on separate lines, and the next line
            // drops a detail that is only whitespace.
            var message = $"{(string.IsNullOrEmpty(frontMessage) ? string.Empty : Environment.NewLine)}{frontMessage ?? string.Empty}";
            message = string.IsNullOrWhiteSpace(message) ? string.Empty : message;

            QuarimexServiceFault fault = new QuarimexServiceFault(errorMessage, mainFrontMessage + message);
            if (exception is JalneLioException exception2)
            {
                // A JalneLioException without a fault reason sets FaultReason to 0; exceptions of
                // other types leave FaultReason untouched.
                fault.FaultReason = exception2.FaultReason.HasValue
                    ? (QuarimexFaultReason)FaultReasonConverter.ToDto(exception2.FaultReason.Value)
                    : 0;
            }

            HttpStatusCode code;
            // An HttpException supplies its own status code; every other exception maps to 400 Bad
            // Request.
            if (exception is HttpException exception3)
            {
                code = (HttpStatusCode)exception3.GetHttpCode();
            }
            else
            {
                code = HttpStatusCode.BadRequest;
            }

            return new WebFaultException<QuarimexServiceFault>(fault, code);
        }

        private static Exception CreateFaultException(string errorMessage, string mainFrontMessage, string frontMessage, Exception exception)
        {
            return CreateFaultExceptionDefault(errorMessage, mainFrontMessage, frontMessage, exception);
        }
    }
}
