/*
 * Hosts a point-of-sale server as a Windows service that, on start, loads configuration and then
 * starts WCF hosts, RabbitMQ listeners, server command processing, a Quartz scheduler and time
 * synchronizers, all resolved from one Autofac scope. Incoming WCF calls first pass an endpoint
 * behavior that lets the getAccessToken path through and requires a valid AccessToken header on
 * every other path, saving the terminal id in the ambient context. The controllers forward each
 * operation to a resolved service. The pipeline builder nests request handlers in call-context,
 * lock, caching and timing layers, with an outer wrapper that turns failures into
 * WebFaultException replies and records a monitoring event.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.ServiceProcess;
using System.Web;
using Autofac;
using CommonServiceLocator;
using daldeZa.Auth.Security;
using daldeZa.Common;
using midaRex.Pos.Common;
using midaRex.Pos.Common.RequestPipeline;
using midaRex.Pos.Common.Services;
using midaRex.Pos.Synchronization;
using midaRex.Pos.Synchronization.Helpers;
using midaRex.Pos.Synchronization.Metrics;
using midaRex.Pos.Synchronization.Services;
using jalneLio.Base.Configuration.Quartz;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Hibernate.Exceptions;
using jalneLio.Common.Logging;
using jalneLio.Common.PC.Config;
using jalneLio.Common.TimeSyncer;
using jalneLio.Common.WcfCommon;
using jalneLio.Service.Contracts.Front;
using jalneLio.Service.Contracts.Front.Exceptions;
using NHibernate;
using Quarimex.Pos.Contracts;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Contracts.Data.Guests;
using Quarimex.Pos.Contracts.Exceptions;
using Quarimex.Pos.Converters;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Monitoring;
using RabbitMqClient;
using BusinessProcessException = jalneLio.Service.Contracts.Front.Exceptions.BusinessProcessException;
using Util = jalneLio.Common.Util;

namespace Quarimex.Pos.Host
{
    /// <summary>
    /// Serves both as the endpoint behavior that installs itself and as the message inspector that
    /// does the checking. The instance built from configuration only installs a second instance
    /// that carries the real token service.
    /// </summary>
    public class ApiAuthorizationInspector : IDispatchMessageInspector, IEndpointBehavior
    {
        /// <summary>
        /// Decrypts and validates the AccessToken header. It is null in the instance created by
        /// ApiAuthorizationHandlingElement, which only runs ApplyDispatchBehavior and never
        /// inspects messages.
        /// </summary>
        private readonly IAccessTokenService<IAccessTokenData, IAccessToken> apiAccessTokenService;

        public ApiAuthorizationInspector(IAccessTokenService<IAccessTokenData, IAccessToken> apiAccessTokenService)
        {
            this.apiAccessTokenService = apiAccessTokenService;
        }

        /// <summary>
        /// Returns the correlation state that WCF hands to BeforeSendReply: an empty string for
        /// login, the raw token for authorized calls, and null for a deferred rejection.
        /// BeforeSendReply ignores it.
        /// </summary>
        public object AfterReceiveRequest(
            ref Message request, 
            IClientChannel channel,
            InstanceContext instanceContext)
        {
            var httpRequestProperties = (HttpRequestMessageProperty)request.Properties[HttpRequestMessageProperty.Name];
            // Trims the trailing slash so that ".../getAccessToken/" and ".../getAccessToken" both
            // reach the login branch below.
            var requestPath = request.Headers.To.AbsolutePath.TrimEnd('/');
            // The login call skips the token check because the client has no token yet. The match
            // is ordinal and case-sensitive, so "/GetAccessToken" would go to the token check and
            // be rejected.
            if (requestPath.EndsWith("/getAccessToken", StringComparison.Ordinal)) // for enter. we get "https/http://...awws-service/QuarimexService/getAccessToken"
            {
                var endpoint = request.Properties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                // Falls back to "undefined" when the message carries no remote endpoint property,
                // so the ambient value always has some text.
                string clientAddress = endpoint?.Address ?? "undefined";
                var clientUserAgent = httpRequestProperties.Headers[HttpRequestHeader.UserAgent];
                PosAmbientContext.SetIfHasValue(PosAmbientContext.ClientAddressPropertyName, clientAddress);
                PosAmbientContext.SetIfHasValue(PosAmbientContext.ClientUserAgentPropertyName, clientUserAgent);
                return string.Empty;
            }

            // Only token-protected calls get a correlation id here. The login branch has already
            // returned.
            ThroughCorrelationId.GenerateCorrelationIdIfEmpty();
            var accessToken = httpRequestProperties.Headers["AccessToken"];
            // A missing header is passed on as null. A token that decrypts but is not an
            // ITerminalAccessToken is treated the same as an invalid one.
            var acTkn = apiAccessTokenService.DecryptAndCheck(accessToken) as ITerminalAccessToken;

            if (acTkn == null)
            {
                var rejection = new ApiException("Wrong access token", HttpStatusCode.Unauthorized);
                // There are two rejection modes, chosen by the same flag that
                // ApplyDispatchBehavior reads. Either the 401 ApiException is thrown from the
                // inspector, or it is stored in the message properties for
                // DeferredRejectionInvoker to raise when the operation is invoked.
                if (!DeferredRejectionInvoker.IsNeeded)
                    throw rejection;
                request.Properties[DeferredRejectionInvoker.RejectionProperty] = rejection;
                return null;
            }

            // Later code reads the terminal id from the ambient context, so it must be set before
            // the operation runs.
            PosAmbientContext.SetValue(PosAmbientContext.TerminalIdPropertyName, acTkn.TerminalId);

            return accessToken;
        }

        public void BeforeSendReply(ref Message reply,object correlationState)
        {
        }

        #region IEndpointBehavior Members
        public void Validate(ServiceEndpoint endpoint)
        {
        }

        public void AddBindingParameters(ServiceEndpoint endpoint,
                                         BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// Resolves the token service through ServiceLocator, so the locator must be configured
        /// before the host opens. It adds a new inspector with that service rather than this
        /// instance.
        /// </summary>
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint,
                                          EndpointDispatcher endpointDispatcher)
        {
            var accessTokenService = ServiceLocator.Current.GetInstance<IAccessTokenService<IAccessTokenData, IAccessToken>>();

            endpointDispatcher.DispatchRuntime.MessageInspectors
                .Add(new ApiAuthorizationInspector(accessTokenService));
            // Operation invokers are wrapped only in deferred mode. Otherwise nothing would raise
            // the rejection stored by AfterReceiveRequest, and unauthorized calls would run.
            if (DeferredRejectionInvoker.IsNeeded)
                foreach (var operation in endpointDispatcher.DispatchRuntime.Operations)
                    operation.Invoker = new DeferredRejectionInvoker(operation.Invoker);
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint,
                                        ClientRuntime clientRuntime)
        {
        }
        #endregion
    }

    /// <summary>
    /// Configuration extension that lets config files attach the authorization behavior.
    /// CreateBehavior passes null because the returned object is used only for
    /// ApplyDispatchBehavior.
    /// </summary>
    public sealed class ApiAuthorizationHandlingElement : BehaviorExtensionElement
    {
        protected override Object CreateBehavior()
        {
            return new ApiAuthorizationInspector(null);
        }

        public override Type BehaviorType
        {
            get { return typeof(ApiAuthorizationInspector); }
        }
    }

    /// <summary>
    /// Outermost layer of every pipeline the builder makes. It translates any exception from the
    /// inner chain into the form returned to POS clients.
    /// </summary>
    public class ExceptionWrapperHandler<TRequest, TResponse> : IPosApiHandler<TRequest, TResponse>
    {
        private readonly IPosApiHandler<TRequest, TResponse> innerHandler;

        private readonly ILog log;

        private readonly string frontErrorMessage;

        private readonly ISessionManager sessionManager;

        public ExceptionWrapperHandler(IPosApiHandler<TRequest, TResponse> innerHandler, 
            ISessionManager sessionManager, ILog Log, 
            string frontErrorMessage)
        {
            this.innerHandler = innerHandler;
            this.sessionManager = sessionManager;
            log = Log;
            this.frontErrorMessage = frontErrorMessage;
        }

        /// <summary>
        /// The params values are not passed to the inner handler. They are used only to format the
        /// front error message when a call fails.
        /// </summary>
        public TResponse Handle(TRequest request, params object[] p)
        {
            try
            {
                return innerHandler.Handle(request);
            }
            catch (Exception ex)
            {
                throw WrapException(ex, frontErrorMessage, p);
            }
        }

        /// <summary>
        /// Classification order matters: data access and business exceptions become faults carrying
        /// their end-user text, communication and API exceptions pass through unchanged, and
        /// anything else becomes a generic fault. Every exception is first logged as a warning.
        /// </summary>
        private Exception WrapException(Exception e, string frontErrorMessage, params object[] p)
        {
            string mainFrontMessage = Util.GetMessage(frontErrorMessage, p);

            log.Warn(e.Message, e);

            if (e is DataAccessException dataAccessException)
            {
                log.Error("DataAccessException while calling to POS API", e);
                return CreateFaultException(e.Message, mainFrontMessage, dataAccessException.EndUserMessage, e);
            }

            if (e is BusinessProcessException businessProcessException)
            {
                return CreateFaultException(e.Message, mainFrontMessage, businessProcessException.EndUserMessage, e);
            }

            // Returned as is, so the 401 ApiException raised by the authorization inspector keeps
            // its own status instead of becoming a 400 fault.
            if (e is CommunicationException || e is ApiException)
            {
                return e;
            }

            // неожиданные ошибки
            log.Error("Unexpected exception while calling to POS API", e);
            // Unexpected errors get a prefixed technical message and an empty end-user part, so
            // the client sees only the formatted front message.
            return CreateFaultException("Unexpected exception. " + e.Message, mainFrontMessage, "", e);
        }

        /// <summary>
        /// Joins the front message and the end-user text. For example, "Payment failed" plus "Card
        /// blocked" gives "Payment failed", a newline, then "Card blocked". A null or empty front
        /// message adds nothing.
        /// </summary>
        private WebFaultException<QuarimexServiceFault> CreateFaultExceptionDefault(string errorMessage,
            string mainFrontMessage, string frontMessage, Exception exception)
        {
            var endUserMessage = string.Format(
                "{0}{1}", string.IsNullOrEmpty(frontMessage) ? string.Empty : Environment.NewLine,
                frontMessage ?? string.Empty);
            // A whitespace-only front message such as "  " would yield a newline plus spaces; this
            // line reduces it to empty, so no dangling line break is appended.
            endUserMessage = string.IsNullOrWhiteSpace(endUserMessage) ? string.Empty : endUserMessage;

            var quarimexServiceFault = new QuarimexServiceFault(errorMessage,
                mainFrontMessage + endUserMessage);

            // Maps the domain fault reason to its contract value, or leaves it at 0 when the
            // exception carries no reason.
            if (exception is JalneLioException ex)
            {
                var faultReason = ex.FaultReason;
                quarimexServiceFault.FaultReason = (Contracts.Exceptions.QuarimexFaultReason)(faultReason.HasValue
                    ? (int)FaultReasonConverter.ToDto(faultReason.Value)
                    : 0);
            }

            // try to get http code from exception
            var status = exception is HttpException http
                ? (HttpStatusCode)http.GetHttpCode()
                : HttpStatusCode.BadRequest;

            // Records the fault before returning. Any failure while recording is swallowed inside
            // that method, so the client still receives this fault.
            AddQuarimexFaultMonitoringEvent(quarimexServiceFault);

            return new WebFaultException<QuarimexServiceFault>(quarimexServiceFault, status);
        }

        /// <summary>
        /// Single entry point for building faults. It currently delegates directly to the default
        /// builder.
        /// </summary>
        private Exception CreateFaultException(string errorMessage, string mainFrontMessage, 
            string frontMessage, Exception exception)
        {
            return CreateFaultExceptionDefault(errorMessage, mainFrontMessage, frontMessage, exception);
        }

        /// <summary>
        /// Writes the fault in its own transaction, converting its reason to the domain enum and
        /// storing it as JSON in a generic monitoring event of type QuarimexFaultEvent. Errors are
        /// logged and never rethrown.
        /// </summary>
        private void AddQuarimexFaultMonitoringEvent(QuarimexServiceFault fault)
        {
            try
            {
                sessionManager.RunTransacted(session =>
                {
                    var monitoringEvent = new QuarimexFaultEvent
                    {
                        Type = EnumUtils.Convert<Contracts.Exceptions.QuarimexFaultReason, Domain.BO.Monitoring.QuarimexFaultReason>(fault.FaultReason),
                        ErrorMessage = fault.ErrorMessage,
                    };
                        Repositories.MonitoringEvent.Add(session,
                            new Quarimex.Pos.Domain.BO.Monitoring.MonitoringEvent(EventType.QuarimexFaultEvent, monitoringEvent.ToJson()));
                });
            }
            catch (Exception ex)
            {
                // Не надо обламывать бизнес-поток из-за невозможности добавить данные в монитроинг
                log.Error(string.Format("Can't add new monitoring event: {0}", ex));
            }
        }
    }

    /// <summary>
    /// One controller instance serves all calls concurrently without a synchronization context, so
    /// anything it shares, including Service, must tolerate parallel use.
    /// </summary>
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.Single, 
        UseSynchronizationContext = false,
        ConcurrencyMode = ConcurrencyMode.Multiple)]
    [CallbackBehavior(UseSynchronizationContext = false)]
    public class QuarimexPosGuestsController : BaseQuarimexController<IQuarimexGuestService>,
        IQuarimexGuestsService
    {
        public QuarimexPosGuestsController(IQuarimexGuestService service) : base(service)
        {
        }

        /// <summary>
        /// Each operation passes its request straight to the guest service, with no checks of its
        /// own.
        /// </summary>
        public void BindCardToPhone(BindCardToPhoneRequest request) => Service.BindCardToPhone(request);

        public UserWalletsResult GetUserWallets(UserWalletsRequest request) => Service.GetUserWallets(request);

        public CertificateInfoResult GetCertificateInfo(CertificateInfoRequest request) => Service.GetCertificateInfo(request);

        public void RegisterGuest(RegisterGuestRequest request) => Service.RegisterGuest(request);

        public AuthorizeResult TryFindGuest(AuthData authData) => Service.TryFindGuest(authData);

        public ReferrerInfo SetReferrer(SetReferrerRequest request) => Service.SetReferrer(request);

        public ReferrerInfo GetReferrerInfo(AuthData request) => Service.GetReferrerInfo(request);

        public void ActivateCertificate(ActivateCertificateRequest request) => Service.ActivateCertificate(request);

    }

    /// <summary>
    /// Builds handler chains where each Wrap call encloses the previous result. The chain turns a
    /// handler of (CallContext, request) pairs into a handler of plain requests, with timing
    /// outermost inside the exception wrapper.
    /// </summary>
    public class PosApiPipelineBuilder : IPosApiPipelineBuilder
    {
        private readonly ISessionManager sessionManager;

        private readonly ILog log;

        private readonly ISharedCacheProvider cacheProvider;

        private readonly IExecTimeMetricService metricService;

        public PosApiPipelineBuilder(ISessionManager sessionManager, ILog log, 
            ISharedCacheProvider cacheProvider, 
            IExecTimeMetricService metricService)
        {
            this.sessionManager = sessionManager;
            this.log = log;
            this.cacheProvider = cacheProvider;
            this.metricService = metricService;
        }

        /// <summary>
        /// For cacheable requests: results pass through the caching layer keyed by methodName,
        /// behind the type-conditional lock.
        /// </summary>
        public IPosApiHandler<TRequest, TResponse> WrapHandlerCached<TRequest, TResponse>(IPosApiHandler<Tuple<CallContext, TRequest>, TResponse> internalHandler, 
            string methodName,
            string frontErrorMessage) 
            where TRequest : IPosCachedRequest
        {
            return new ExceptionWrapperHandler<TRequest, TResponse>(
                internalHandler
                    .WrapCallContext(sessionManager)
                    .WrapTypeConditionalLock(cacheProvider)
                    .WrapCachingHandler(log, cacheProvider, methodName)
                    .WrapExecutionTimeHandler(log, methodName, metricService, sessionManager),
                sessionManager, log, frontErrorMessage);
        }

        public IPosApiHandler<TRequest, TResponse> WrapHandler<TRequest, TResponse>(IPosApiHandler<Tuple<CallContext, TRequest>, TResponse> internalHandler, 
            string methodName,
            string frontErrorMessage) 
        {
            // A generic constraint cannot exclude a type, so this runtime check sends cacheable
            // requests to WrapHandlerCached. It throws when the pipeline is built, not when a call
            // arrives.
            if (typeof(IPosCachedRequest).IsAssignableFrom(typeof(TRequest)))
            {
                throw new InvalidOperationException("Caching builder should be used for processing requests implementing IPosCachedRequest");
            }

            return new ExceptionWrapperHandler<TRequest, TResponse>(
                internalHandler
                    .WrapCallContext(sessionManager)
                    .WrapTypeConditionalLock(cacheProvider)
                    .WrapSkipCachingHandler(cacheProvider)
                    .WrapExecutionTimeHandler(log, methodName, metricService, sessionManager),
                sessionManager, log, frontErrorMessage);
        }

        /// <summary>
        /// Uses a call context that does not commit, and has no lock layer. Unlike WrapHandler, it
        /// does not reject IPosCachedRequest types.
        /// </summary>
        public IPosApiHandler<TRequest, TResponse> WrapHandlerWithoutCommit<TRequest, TResponse>(IPosApiHandler<Tuple<CallContext, TRequest>, TResponse> internalHandler,
            string methodName,
            string frontErrorMessage)
        {
            return new ExceptionWrapperHandler<TRequest, TResponse>(
                internalHandler
                    .WrapCallWithoutCommitContext(sessionManager)
                    .WrapSkipCachingHandler(cacheProvider)
                    .WrapExecutionTimeHandler(log, methodName, metricService, sessionManager),
                sessionManager, log, frontErrorMessage);
        }
    }

    /// <summary>
    /// Published under the service name "QuarimexService". Like the guests controller, it is a
    /// single instance that handles concurrent calls.
    /// </summary>
    [ServiceBehavior(
        Name = "QuarimexService",
        InstanceContextMode = InstanceContextMode.Single,
        UseSynchronizationContext = false,
        ConcurrencyMode = ConcurrencyMode.Multiple)]
    [CallbackBehavior(UseSynchronizationContext = false)]
    public sealed class QuarimexPosController : BaseQuarimexController<IQuarimexPosService>,
        IQuarimexService
    {
        internal const string DefaultTerminalId = "unknown"; // If user hasn't configured yet, but tries to login
        protected readonly UniformSynchronizeService syncService;

        public QuarimexPosController(UniformSynchronizeService syncService, IQuarimexPosService service) : base(service)
        {
            this.syncService = syncService;
        }

        public string GetAccessToken(string userName, string password, string terminalId = null,
            string clientProtocol = null, string clientType = null, string machineName = null, string rmsVersion = null)
            => Service.GetAccessToken(userName, password, terminalId, clientProtocol, clientType, machineName, rmsVersion);

        public CheckinResult Checkin(CheckinRequest request) => Service.Checkin(request);

        public AuthorizeResult Authorize(AuthorizeRequest request) => Service.Authorize(request);

        /// <summary>
        /// The only operation here that checks for a null request before forwarding it.
        /// </summary>
        public void UnbindGuestFromOrder(UnbindGuestFromOrderRequest request)
        {
            if (request == null) { throw new ArgumentNullException("request"); }
            Service.UnbindGuestFromOrder(request);
        }

        public CheckinResult UpdateOrder(UpdateOrderRequest request) => Service.UpdateOrder(request);

        public OptimalCombosResult GetOptimalCombos(GetOptimalCombosRequest request) => Service.GetOptimalCombos(request);

        public void Pay(PayRequest request) => Service.Pay(request);

        public CloseResult Close(CloseRequest request) => Service.Close(request);

        public void CancelPay(CancelPayRequest request) => Service.CancelPay(request);

        public RefundResult Refund(RefundRequest request) => Service.Refund(request);
        public RefundResult RefundExternal(RefundExternalRequest request) => Service.RefundExternal(request);

        public void Reset(ResetRequest request) => Service.Reset(request);

        public void Abort(AbortRequest request) => Service.Abort(request);

        public decimal GetComboProductPrice(GetComboProductPriceRequest request) =>
            Service.GetComboProductPrice(request);

        public decimal GetComboPrice(GetComboPriceRequest request) => Service.GetComboPrice(request);

        public CalculateComboPriceResult CheckAndGetComboPrice(GetComboPriceRequest request) =>
            Service.CheckAndGetComboPrice(request);

        public CheckinResult GetPayments(GetPaymentsRequest request) => Service.GetPayments(request);

        public void BindCertificate(BindCertificateRequest request) => Service.BindCertificate(request);

        public void PostFrontMonitoringData(PostFrontMonitoringDataRequest request)
            => Service.PostFrontMonitoringData(request);

        /// <summary>
        /// Runs synchronization through the injected UniformSynchronizeService rather than the POS
        /// service.
        /// </summary>
        public void Synchronize() => syncService.Synchronize(false);

        public void SynchronizeOperational()
        {
        }
    }

    /// <summary>
    /// Windows service entry point. StartServices runs the startup sequence and StopServices
    /// handles shutdown.
    /// </summary>
    public sealed class QuarimexService : ServiceWithStartCancellation
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(QuarimexService));
        private ISchedulerHost schedulerHost;
        /// <summary>
        /// Root scope from which every started component is resolved, so all components share its
        /// registrations.
        /// </summary>
        private readonly ILifetimeScope scope;

        public QuarimexService(ILifetimeScope scope)
        {
            ServiceName = "QuarimexPosService";
            this.scope = scope;
            // Required for the service to receive the HandlePowerEvent callbacks below.
            CanHandlePowerEvent = true;
        }

        /// <summary>
        /// Startup is strictly sequential. Configuration is awaited synchronously, and WCF hosts
        /// open before the POS state is initialized. The restart handler, the settings listener and
        /// the scheduler are attached only after RabbitMQ listeners and command processing are
        /// running.
        /// </summary>
        protected override void StartServices()
        {
            try
            {
                var posVersion = Assembly.GetExecutingAssembly().GetName().Version;
                Log.Debug($"Configuring midaRex POS Service version {posVersion}...");

                ConfigurationHelper.SubstituteLogManager();
                ConfigurationHelper.Configure(CancellationToken.Token).Wait();

                // When cancellation was requested during configuration, startup stops here and
                // nothing else has been started.
                if (CancellationToken.IsCancellationRequested) return;

                StartWcfServices(scope);
                
                var posState = scope.Resolve<PosServerState>();
                StartupHelper.InitPosState(scope.Resolve<ISessionManager>(), posState, posVersion, Log);

                StartRmqListeners(scope);

                scope.Resolve<PosMonitoringService>().LogOfflineStart( SystemTime.UtcNow );
                // Reads the offline status inside a transaction only so that it can be logged at
                // startup.
                scope.Resolve<ISessionManager>().RunTransacted(session =>
                    Log.Info("POS status at start: " + scope.Resolve<IOfflineStatusChecker>().GetOfflineStatus(session)));

                // A restart request ends the process immediately with code 0, without calling
                // StopServices.
                scope.Resolve<QuarimexPosConfigurationService>().PosRestartRequested += (s, a) => 
                    PosServiceRestart();

                StartRequestCommandProcessing(scope);
                // A static event subscription: every PosSettings change updates the sync base URI,
                // as handled by PosSettings_EntityChanged.
                Repositories.PosSettings.EntityChanged += PosSettings_EntityChanged;
                StartQuartz();

                scope.Resolve<BaseTimeSynchronizer>().StartTimer(true);
                scope.Resolve<TimeResynchronizer>().Start();

                Log.Debug("midaRex POS Service host ready.");
            }
            catch (Exception ex)
            {
                // Any startup failure is logged and followed by StopServices, so a partial start
                // is not left running silently.
                LogExceptionHelper.LogException(Log, "Fatal error. Exception while starting midaRexPOS service.", ex);
                Log.Debug("Trying to stop services...");
                StopServices();
            }
        }

        #region battery routines for IPC

        // Hadnle power management events
        protected override void HandlePowerEvent(PowerBroadcastStatus powerStatus)
        {
            // Both groups of statuses only log the change, and unlisted statuses are ignored. No
            // status changes service behavior.
            switch (powerStatus)
            {
                case PowerBroadcastStatus.QuerySuspend:
                case PowerBroadcastStatus.QuerySuspendFailed:
                case PowerBroadcastStatus.Suspend:
                    Log.Debug($"PowerBroadcastStatus changed to '{powerStatus}'");
                    break;

                case PowerBroadcastStatus.ResumeCritical:      //resume execution suspended earlier
                case PowerBroadcastStatus.ResumeSuspend:
                case PowerBroadcastStatus.ResumeAutomatic:
                case PowerBroadcastStatus.PowerStatusChange:
                    Log.Debug($"PowerBroadcastStatus changed to '{powerStatus}'");
                    break;

                default:                                        //don't know what to do
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Restart here means ending the process with exit code 0.
        /// </summary>
        private void PosServiceRestart()
        {
            Environment.Exit(0);
        }

        private void StartQuartz()
        {
            Log.Debug("Start quartz...");

            // Requires a registration named "schedulerHost". The field is assigned only here, and
            // StopServices relies on it.
            schedulerHost = scope.ResolveNamed<ISchedulerHost>("schedulerHost");
            schedulerHost.Start();
        }

        /// <summary>
        /// Runs synchronously during startup, so the service is not reported ready until pending
        /// commands from the main server are processed and any update response is sent.
        /// </summary>
        private static void StartRequestCommandProcessing(ILifetimeScope scope)
        {
            Log.Debug("Starting request commands from Main.");

            var serverCommandsService = scope.Resolve<ServerCommandsService>();
            serverCommandsService.ProcessServerCommands();
            serverCommandsService.SendUpdateResponseIfNeeded();
            Log.Debug("Requesting commands from Main finished.");
        }

        private static void StartRmqListeners(ILifetimeScope scope)
        {
            Log.Debug("Start RabbitMQ listeners...");

            var hoster = scope.Resolve<RabbitMqListenerHoster>();
            hoster.StartAll();
        }

        private static void StartWcfServices(ILifetimeScope scope)
        {
            Log.Debug("Start WCF services...");

            var wcfServiceHoster = scope.Resolve<WcfServiceHoster>();

            wcfServiceHoster.StartAll();
        }

        /// <summary>
        /// Copies the main server host and sync port from the changed settings into the shared URI
        /// holder, so later synchronization uses the new address.
        /// </summary>
        private static void PosSettings_EntityChanged(object sender, ChangeEntityEventArgs<PosSettings> e)
        {
            SyncUriHolder.Instance.UpdateBaseUri(e.Entity.MainServerHost,
                                                 e.Entity.BizPortToSync);
        }

        /// <summary>
        /// Stops only the Quartz scheduler. If stopping throws, the process exits with code -1.
        /// </summary>
        protected override void StopServices()
        {
            try
            {
                Log.Debug("Stopping quartz.");
                schedulerHost.Stop(true);
                Log.Debug("midaRex POS service has stopped successfully.");
            }
            catch (Exception ex)
            {
                LogExceptionHelper.LogException(Log, "Fatal error. Exception while stopping midaRexPOS service.", ex);
                Environment.Exit(-1);
            }
        }
    }
}
