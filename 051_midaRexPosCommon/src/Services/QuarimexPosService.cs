/*
 * Serves the POS request API. Each private `...Internal` method is wrapped in the constructor as a
 * public handler field that takes a call context and a request. `GetAccessToken` checks
 * credentials and records the calling terminal. Checkin and update create or update the stored
 * order, bind coupons and manual conditions, and run the order loyalty engine. Pay and refill-sum
 * charge balances, while close commits the loyalty result, activates coupons and writes a
 * `CloseOrderTransaction`. Refund, reset and abort undo parts of this, and the combo endpoints
 * read combo actions from marketing campaigns. Data access goes through the static `Repositories`
 * and the session in `CallContext`.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using Quarimex.Pos.Contracts;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Contracts.Data.Deliveries;
using Quarimex.Pos.Contracts.Exceptions;
using Quarimex.Pos.Converters;
using Quarimex.Pos.Converters.ActionConditionFactories;
using Quarimex.Pos.Converters.Deliveries;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.BO.Coupon;
using Quarimex.Pos.Domain.BO.Guests;
using Quarimex.Pos.Domain.BO.Transaction;
using Quarimex.Pos.Domain.Dal;
using daldeZa.Auth.Security;
using evreRia.LoyaltyProgramEngine.Orders;
using midaRex.Pos.Common.Helpers;
using midaRex.Pos.Common.Loyalty;
using midaRex.Pos.Common.RequestPipeline;
using midaRex.Pos.Synchronization.Services;
using Iesi.Collections.Generic;
using JetBrains.Annotations;
using Newtonsoft.Json;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using jalneLio.Service.Contracts.Front.Exceptions;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Actions.AutoComboPicker;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.EngineBase;
using LoyaltyProgramEngine.EngineBase.Binding;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.WalletOperations;
using NHibernate;
using Brarovo.Framework.Common;
using CallContext = midaRex.Pos.Common.CallContext;
using PayRequest = Quarimex.Pos.Contracts.Data.PayRequest;
using PosClientType = Quarimex.Pos.Domain.BO.PosClientType;
using ProgramType = Quarimex.Pos.Contracts.Data.ProgramType;
using IDiscountOperationProcessor = midaRex.Pos.Common.Loyalty.IDiscountOperationProcessor;
using OrderItem = Quarimex.Pos.Contracts.Data.OrderItem;
using DiscountsMode = LoyaltyProgramEngine.Context.DiscountsMode;
using CalculateComboPriceResult = Quarimex.Pos.Contracts.Data.CalculateComboPriceResult;
using ComboCategory = Quarimex.Pos.Domain.BO.ComboCategory;
using LoyaltyResult = LoyaltyProgramEngine.LoyaltyResult;
using ClientProtocol = Quarimex.Pos.Contracts.Data.ClientProtocol;
using MarketingCampaign = Quarimex.Pos.Domain.BO.MarketingCampaign;
using CommonConstants = Quarimex.Pos.Contracts.CommonConstants;

namespace midaRex.Pos.Common.Services
{
    public partial class QuarimexPosService : BaseQuarimexPosService
    {
        /// <summary>
        /// The handler fields are readonly and set once in the constructor. Each takes a tuple of
        /// the call context and the request and returns the response type named in its signature.
        /// </summary>
        public readonly IPosApiHandler<Tuple<CallContext, UnbindAllCouponsFromOrderRequest>, bool> UnbindCouponsFromOrderHandler;
        public readonly IPosApiHandler<Tuple<CallContext, UnbindCouponFromOrderRequest>, bool> UnbindCouponFromOrderHandler;
        public readonly IPosApiHandler<Tuple<CallContext, ValidateCouponsRequest>, ValidateCouponsResult> ValidateCouponsHandler;
        public readonly IPosApiHandler<Tuple<CallContext, AbortRequest>, bool> AbortHandler;
        public readonly IPosApiHandler<Tuple<CallContext, CancelPayRequest>, bool> CancelPayHandler;
        public readonly IPosApiHandler<Tuple<CallContext, GetComboPriceRequest>, CalculateComboPriceResult> CheckAndGetComboPriceHandler;
        public readonly IPosApiHandler<Tuple<CallContext, CloseRequest>, CloseResult> CloseHandler;
        public readonly IPosApiHandler<Tuple<CallContext, GetComboPriceRequest>, decimal> GetComboPriceHandler;
        public readonly IPosApiHandler<Tuple<CallContext, GetComboProductPriceRequest>, decimal?> GetComboProductPriceHandler;
        public readonly IPosApiHandler<Tuple<CallContext, RefundExternalRequest>, RefundRequest> GetExternalRefundRequestHandler;
        public readonly IPosApiHandler<Tuple<CallContext, PostFrontMonitoringDataRequest>, bool> PostFrontMonitoringDataHandler;
        public readonly IPosApiHandler<Tuple<CallContext, RefundRequest>, RefundResult> RefundHandler;
        public readonly IPosApiHandler<Tuple<CallContext, ResetRequest>, bool> ResetHandler;

        public readonly IPosApiHandler<Tuple<CallContext, CheckinRequest>, CheckinResult> CheckinHandler;
        public readonly IPosApiHandler<Tuple<CallContext, AuthorizeRequest>, AuthorizeResult> AuthorizeHandler;
        public readonly IPosApiHandler<Tuple<CallContext, UnbindGuestFromOrderRequest>, bool> UnbindGuestFromOrderHandler;
        public readonly IPosApiHandler<Tuple<CallContext, UpdateOrderRequest>, CheckinResult> UpdateOrderHandler;
        public readonly IPosApiHandler<Tuple<CallContext, GetCombosInfoRequest>, CombosInfoResult> GetCombosInfoHandler;
        public readonly IPosApiHandler<Tuple<CallContext, GetComboSpecificationRequest>, ComboSpecification> GetComboSpecificationHandler;
        public readonly IPosApiHandler<Tuple<CallContext, GetOptimalCombosRequest>, OptimalCombosResult> PickOptimalCombosHandler;
        public readonly IPosApiHandler<Tuple<CallContext, GetPaymentsRequest>, CheckinResult> GetPaymentsHandler;
        public readonly IPosApiHandler<Tuple<CallContext, BindCertificateRequest>, bool> BindCertificateHandler;
        public readonly IPosApiHandler<Tuple<CallContext, PayRequest>, bool> PayHandler;
        public readonly IPosApiHandler<Tuple<CallContext, GetRefillSumRequest>, GetRefillSumResponse> GetRefillSumHandler;

        private static void UnbindCouponsFromOrderInternal(CallContext ctx, UnbindAllCouponsFromOrderRequest request)
        {
            Log.Debug(String.Format("Unbind coupons from order {0}{1}", request.OrderId, TerminalIdForLog));
            var order = Repositories.Order.GetById(request.OrderId);
            UnbindCouponsFromOrder(ctx, order);
        }

        private static void UnbindCouponFromOrderInternal(CallContext ctx, UnbindCouponFromOrderRequest request)
        {
            Log.Debug(String.Format("Unbind coupon {0} from order {1}{2}", request.Coupon, request.OrderId, TerminalIdForLog));
            var order = Repositories.Order.GetById(request.OrderId);
            UnbindCouponFromOrder(ctx, order, request.Coupon);
        }

        private static ValidateCouponsResult ValidateCouponsInternal(CallContext context, ValidateCouponsRequest request)
        {
            Log.Debug(String.Format("Validating coupons for order {0}{1}", request.OrderId, TerminalIdForLog));
            var order = Repositories.Order.GetById(request.OrderId);
            var coupons = ValidateCoupons(context, request.Coupons, order);
            return new ValidateCouponsResult { Coupons = coupons };
        }

        /// <summary>
        /// `GetAccessToken` is the only place that locks this object, so token requests on one
        /// service instance run one at a time.
        /// </summary>
        private readonly Object syncObject = new Object();
        private readonly IOfflineStatusChecker offlineStatusChecker;
        private readonly QuarimexPosLoyaltyService loyaltyService;
        private readonly ILoyaltyEnginePrintService loyaltyEnginePrintService;
        private readonly OrderLoyaltyEngine orderLoyaltyEngine;
        private readonly PosMonitoringService posMonitoringService;
        private readonly bool isLoyaltyTraceEnabled;
        private readonly PosSettingsManager posSettingsManager;
        private readonly IAccessTokenService<IAccessTokenData, IAccessToken> apiAccessTokenService;
        private readonly UniformSynchronizeService uniformSynchronizeService;

        /// <summary>
        /// Stores the collaborators and wraps every operation in a handler. Operations that return
        /// nothing are adapted with `FuncContextHandler.WrapAction`, and the others are passed to
        /// the constructor directly.
        /// </summary>
        public QuarimexPosService(
            ISessionManager sessionManager,
            QuarimexPosLoyaltyService loyaltyService,
            UniformSynchronizeService syncService,
            IOfflineStatusChecker offlineStatusChecker,
            IAccessTokenService<IAccessTokenData, IAccessToken> apiAccessTokenService,
            ILoyaltyEnginePrintService loyaltyEnginePrintService,
            OrderLoyaltyEngine orderLoyaltyEngine,
            PosMonitoringService posMonitoringService,
            bool isLoyaltyTraceEnabled,
            PosSettingsManager posSettingsManager,
            PosServerState posServerState) : base(sessionManager, syncService, posServerState)
        {
            this.loyaltyService = loyaltyService;
            this.offlineStatusChecker = offlineStatusChecker;
            this.apiAccessTokenService = apiAccessTokenService;
            this.loyaltyEnginePrintService = loyaltyEnginePrintService;
            this.orderLoyaltyEngine = orderLoyaltyEngine;
            this.posMonitoringService = posMonitoringService;
            this.isLoyaltyTraceEnabled = isLoyaltyTraceEnabled;
            this.posSettingsManager = posSettingsManager;
            uniformSynchronizeService = syncService;

            CheckinHandler = new FuncContextHandler<CheckinRequest, CheckinResult>(CheckinInternal);
            AuthorizeHandler = new FuncContextHandler<AuthorizeRequest, AuthorizeResult>(AuthorizeInternal);
            UnbindGuestFromOrderHandler = FuncContextHandler<UnbindGuestFromOrderRequest, bool>.WrapAction(UnbindGuestFromOrderInternal);
            UnbindCouponsFromOrderHandler = FuncContextHandler<UnbindAllCouponsFromOrderRequest, bool>.WrapAction(UnbindCouponsFromOrderInternal);
            UnbindCouponFromOrderHandler = FuncContextHandler<UnbindCouponFromOrderRequest, bool>.WrapAction(UnbindCouponFromOrderInternal);
            UpdateOrderHandler = new FuncContextHandler<UpdateOrderRequest, CheckinResult>(UpdateOrderInternal);
            GetCombosInfoHandler = new FuncContextHandler<GetCombosInfoRequest, CombosInfoResult>(GetCombosInfoInternal);
            GetComboSpecificationHandler = new FuncContextHandler<GetComboSpecificationRequest, ComboSpecification>(GetComboSpecificationInternal);
            PickOptimalCombosHandler = new FuncContextHandler<GetOptimalCombosRequest, OptimalCombosResult>(PickOptimalCombosInternal);
            GetPaymentsHandler = new FuncContextHandler<GetPaymentsRequest, CheckinResult>(GetPaymentsInternal);
            BindCertificateHandler = FuncContextHandler<BindCertificateRequest, bool>.WrapAction(BindCertificateInternal);
            PayHandler = new FuncContextHandler<PayRequest, bool>(PayInternal);
            CloseHandler = new FuncContextHandler<CloseRequest, CloseResult>(CloseInternal);
            CancelPayHandler = FuncContextHandler<CancelPayRequest, bool>.WrapAction(CancelPayInternal);
            RefundHandler = new FuncContextHandler<RefundRequest, RefundResult>(RefundInternal);
            ResetHandler = FuncContextHandler<ResetRequest, bool>.WrapAction(ResetInternal);
            AbortHandler = FuncContextHandler<AbortRequest, bool>.WrapAction(AbortInternal);
            GetComboProductPriceHandler = new FuncContextHandler<GetComboProductPriceRequest, decimal?>(GetComboProductPriceInternal);
            GetComboPriceHandler = new FuncContextHandler<GetComboPriceRequest, decimal>(GetComboPriceInternal);
            CheckAndGetComboPriceHandler = new FuncContextHandler<GetComboPriceRequest, CalculateComboPriceResult>(CheckAndGetComboPriceInternal);
            GetExternalRefundRequestHandler = new FuncContextHandler<RefundExternalRequest, RefundRequest>(GetExternalRefundRequestInternal);
            PostFrontMonitoringDataHandler = FuncContextHandler<PostFrontMonitoringDataRequest, bool>.WrapAction(PostFrontMonitoringDataRequestInternal);
            ValidateCouponsHandler = new FuncContextHandler<ValidateCouponsRequest, ValidateCouponsResult>(ValidateCouponsInternal);
            GetRefillSumHandler = new FuncContextHandler<GetRefillSumRequest, GetRefillSumResponse>(GetRefillSumInternal);
        }

        /// <summary>
        /// Issues an access token. Empty credentials give 401. A client protocol that cannot be
        /// parsed, or is above `CommonConstants.CurrentClientProtocol`, gives `ExpectationFailed`.
        /// Bad credentials give 401. The terminal id is then resolved, the client record is
        /// inserted or updated, and a token valid for one hour is encrypted. Passwords appear in
        /// messages only through `Util.StrongMask`.
        /// </summary>
        public string GetAccessToken(string userName, string password, string terminalId = null, string clientProtocol = null, string clientType = null,
                                     string machineName = null, string rmsVersion = null)
        {
            lock (syncObject)
            {
                return CallTransacted(session =>
                {
                    if (String.IsNullOrEmpty(userName) || String.IsNullOrEmpty(password))
                    {
                        throw new ApiException(String.Format("Wrong user name [{0}] or password [{1}]. Both should not be empty", userName, Util.StrongMask(password, 1)),
                                               HttpStatusCode.Unauthorized);
                    }

                    // The protocol stays `Unknown` when the client sends none.
                    var tmpClientProtocol = ClientProtocol.Unknown;
                    if (!String.IsNullOrEmpty(clientProtocol))
                    {
                        if (!EnumUtils.TryParseAndCheck(clientProtocol, out tmpClientProtocol) || tmpClientProtocol > CommonConstants.CurrentClientProtocol)
                        {
                            throw new ApiException(String.Format("Wrong client protocol version [{0}]. Highest supported version is [{1}].", clientProtocol,
                                                                  (Int32)CommonConstants.CurrentClientProtocol), HttpStatusCode.ExpectationFailed);
                        }
                    }

                    var validApiUser = false;
                    // Any exception from the settings read or the credential check is logged and
                    // treated as invalid credentials, so the caller gets 401 rather than the
                    // underlying error.
                    try
                    {
                        var posSettings = session.GetSingleton<PosSettings>();
                        validApiUser = IsValidApiCredentials(userName, password, posSettings, session);
                    }
                    catch (Exception ex)
                    {
                        String details = String.Format("Wrong user name [{0}] or password [{1}].", userName, Util.StrongMask(password, 1));
                        Log.Error(details, ex);
                    }

                    if (!validApiUser)
                    {
                        throw new ApiException(String.Format("Wrong user name [{0}] or password [{1}].", userName, Util.StrongMask(password, 1)), HttpStatusCode.Unauthorized);
                    }

                    var posClientType = GetPosClientType(clientType);
                    // The terminal id is fixed before `UpdatePosClientInfo`, so the client record
                    // and the token use the same id.
                    terminalId = CreateTerminalId(terminalId, posClientType, userName);
                    UpdatePosClientInfo(session, terminalId, tmpClientProtocol, posClientType, machineName, rmsVersion);

                    return apiAccessTokenService.Encrypt(BaseAccessTokenService.GetAccessTokenData(userName, TimeSpan.FromHours(1), terminalId));
                });
            }
        }

        private static RefundRequest GetExternalRefundRequestInternal(CallContext callContext, RefundExternalRequest request)
        {
            var order = Repositories.Order.TryGetLastByNumber(request.OrderNumber);
            if (order == null)
            {
                throw new JalneLioException(String.Format("Order with number {0} not found.", request.OrderNumber), Resources.RefundOperationFailed);
            }

            if (order.SumAfterAllDiscounts != request.OrderSum)
            {
                throw new JalneLioException(
                    String.Format("Order with number {0} has different sum. Request sum: {1}, order sum: {2}", request.OrderNumber, request.OrderSum,
                                  order.SumAfterAllDiscounts), Resources.RefundOperationFailed);
            }

            return new RefundRequest(order.Id, Guid.NewGuid());
        }

        /// <summary>
        /// First compares the name and password in `PosSettings` directly. Otherwise it takes the
        /// first API client with that user name and compares its stored hash with
        /// `PasswordHelper.GetPasswordHash(password)`. No matching client gives false.
        /// </summary>
        private static Boolean IsValidApiCredentials([NotNull] string userName, [NotNull] string password, [NotNull] PosSettings posSettings, ISession session)
        {
            if (userName == posSettings.Login && password == posSettings.Password)
            {
                return true;
            }

            var apiClient = Repositories.ApiClient.GetAll(session).FirstOrDefault(ac => ac.UserName == userName);
            if (apiClient == null)
            {
                return false;
            }

            return apiClient.PasswordHash == PasswordHelper.GetPasswordHash(password);
        }

        /// <summary>
        /// BraratroOffice sends its Base64 full name, which is stored as the user agent and replaced
        /// by its hash. Other clients keep their own id, or get address plus user-agent hash.
        /// </summary>
        private static String CreateTerminalId(String terminalId, PosClientType type, String userName)
        {
            var clientUserAgent = PosAmbientContext.GetValueOrDefault(PosAmbientContext.ClientUserAgentPropertyName, null);

            if (type == PosClientType.BraratroOffice)
            {
                // Для BraratroOffice теперь в качестве terminalId идет полное имя терминала в Base64.
                // В клиентский код предполагалось внести изменения, но было решено развести эти пути в сервере.

                if (terminalId == null)
                {
                    throw new ApiException("Unrecognized or empty braratroOffice terminalId.", HttpStatusCode.ExpectationFailed);
                }

                // The incoming value is URL-unescaped and then Base64-decoded. The returned id is
                // the hash of the encoded string, not of the decoded name.
                var decodedTerminalId = Uri.UnescapeDataString(terminalId).FromBase64();
                PosAmbientContext.SetValue(PosAmbientContext.ClientUserAgentPropertyName, decodedTerminalId);
                if (clientUserAgent != null)
                    Log.Warn("BraratroOffice terminal sent non-empty UserAgent value: " + clientUserAgent + ", terminal: " + decodedTerminalId + ".");
                terminalId = terminalId.GetHashCode().ToString();
            }
            else
            {
                // эта часть кода для совместимости со старыми версиями RMS, которые не указывали код терминала 
                if (!String.IsNullOrWhiteSpace(terminalId))
                {
                    // A non-blank id sent by the client is used as is.
                    return terminalId;
                }

                // The address falls back to the user name, and the user agent's hash is appended
                // after a space. With no user agent, `Trim` removes the trailing space and the id
                // is just the address.
                var clientIpAddress = PosAmbientContext.GetValueOrDefault(PosAmbientContext.ClientAddressPropertyName, null) ?? userName;
                terminalId = (clientIpAddress + ' ' + clientUserAgent?.GetHashCode()).Trim();
            }

            return terminalId;
        }

        /// <summary>
        /// Inserts or updates the client record keyed by terminal id. The address falls back to the
        /// terminal id, and details come from the user agent. For an existing record, changes are
        /// logged before the update. The contract protocol enum is cast to the domain enum by its
        /// numeric value.
        /// </summary>
        private static void UpdatePosClientInfo(ISession session, String terminalId, ClientProtocol protocol, PosClientType clientType, String machineName, String rmsVersion)
        {
            var address = PosAmbientContext.GetValueOrDefault(PosAmbientContext.ClientAddressPropertyName, null) ?? terminalId;
            var details = PosAmbientContext.GetValueOrDefault(PosAmbientContext.ClientUserAgentPropertyName, null);
            var clientInfo = Repositories.PosClientInfo.TryGetByTerminal(session, terminalId);
            if (clientInfo == null)
            {
                clientInfo = new PosClientInfo(terminalId, (Quarimex.Pos.Domain.BO.ClientProtocol)protocol, clientType, machineName, rmsVersion, address, details);
                Repositories.PosClientInfo.Add(session, clientInfo);
            }
            else
            {
                LogClientInfoChanges(clientInfo, protocol, clientType, machineName, rmsVersion, address, details);
                clientInfo.Update((Quarimex.Pos.Domain.BO.ClientProtocol)protocol, clientType, machineName, rmsVersion, address, details);
                Repositories.PosClientInfo.Update(session, clientInfo);
            }
        }

        /// <summary>
        /// Returns `Undefined` for an empty value or one `EnumUtils.TryParseAndCheck` rejects. A
        /// bad value is only logged.
        /// </summary>
        private static PosClientType GetPosClientType(String clientType)
        {
            var result = PosClientType.Undefined;
            if (!String.IsNullOrEmpty(clientType))
            {
                if (!EnumUtils.TryParseAndCheck(clientType, out result))
                    Log.Warn("Wrong client type (" + clientType + ") specified in request.");
            }
            return result;
        }

        /// <summary>
        /// Protocol and client type are compared as integers, and every changed field goes into one
        /// warning. If nothing changed, nothing is logged.
        /// </summary>
        private static void LogClientInfoChanges(PosClientInfo clientInfo, ClientProtocol clientProtocol, PosClientType clientType, String machineName, String rmsVersion,
                                                 String address, String details)
        {
            var changes = new StringBuilder();
            if ((Int32)clientInfo.ClientProtocol != (Int32)clientProtocol)
            {
                changes.AppendLine(String.Format("Client protocol changed from {0} to {1}.", (Int32)clientInfo.ClientProtocol, (Int32)clientProtocol));
            }

            if (clientInfo.PosClientType != clientType)
            {
                changes.AppendLine(String.Format("Client type changed from {0} to {1}.", (Int32)clientInfo.PosClientType, (Int32)clientType));
            }

            if (clientInfo.MachineName != machineName)
            {
                changes.AppendLine("Machine name changed from " + clientInfo.MachineName + " to " + machineName + ".");
            }

            if (clientInfo.RmsVersion != rmsVersion)
            {
                changes.AppendLine("RMS version changed from " + clientInfo.RmsVersion + " to " + rmsVersion + ".");
            }

            if (clientInfo.Address != address)
            {
                changes.AppendLine("Address changed from " + clientInfo.Address + " to " + address + ".");
            }

            if (clientInfo.Details != details)
            {
                changes.AppendLine("Details changed from " + clientInfo.Details + " to " + details + ".");
            }

            if (changes.Length > 0)
            {
                Log.Warn(String.Format("POS client info changed for terminalId {0}:{1}{2}", clientInfo.TerminalId, Environment.NewLine, changes));
            }
        }

        /// <summary>
        /// Closes an order. A second close is rejected with `InvalidOperationException`. The engine
        /// context uses `FixDiscounts` and empty payment campaigns, and the order is updated from
        /// the request without guest authorization and saved. The loyalty result is committed,
        /// coupons from that result are activated, and the certificate is checked again. The
        /// `CloseOrderTransaction` is added last, so any exception before it leaves this call
        /// without one.
        /// </summary>
        private CloseResult CloseInternal(CallContext ctx, [NotNull] CloseRequest request)
        {
            if (ctx == null)
            {
                throw new ArgumentNullException("ctx");
            }

            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            Log.Debug("Close for order " + request.Order.Number + " (" + request.Order.Id + ")" + TerminalIdForLog);
            if (Repositories.Transaction.IsOrderClosed(ctx.Session, request.Order.Id))
            {
                throw new InvalidOperationException(String.Format("There is an attempt to process Close operation on order {0} which is already processed.", request.Order.Id));
            }

            var engineContextBuilder = new LoyaltyEngineContextBuilder(ctx.Session, offlineStatusChecker, ChequeGenerationMode.None, Array.Empty<Guid>(), DiscountsMode.FixDiscounts, new HashSet<Guid>(), loyaltyEnginePrintService, posMonitoringService, isLoyaltyTraceEnabled, true);

            Boolean _;
            PosOrder order = CreateOrUpdateOrder(engineContextBuilder, ctx.Session, request.Order, request.Delivery, null, false, Quarimex.Pos.Contracts.Data.DiscountsMode.Undefined, out _, false, null);
            Repositories.Order.Update(order);
            // The builder's manual conditions are replaced with the ones saved on the order, so
            // the engine works from the stored state rather than from request fields.
            CollectionHelper.Set(engineContextBuilder.ActivatedManualConditions, order.ActivatedManualConditions);

            // Применяем скидки и акции.
            var result = loyaltyService.CommitLoyaltyResult(ctx, order, () => engineContextBuilder.Get());
            // Активируем купоны.
            var activatedCoupons = ActivateCoupons(ctx.Session, order, result.ActivatedCoupons)?.Select(c => c.ToDto());
            // Проверяем бонусные условия по сертификату.
            CheckCertificateConditions(ctx.Session, order);
            // Коммитим заказ.
            var guest = order.GuestId.HasValue ? Repositories.Guest.GetById(ctx.Session, order.GuestId.Value) : null;
            // The order counts as a delivery only if the request carries a delivery object.
            var isDelivery = request.Delivery != null;
            Repositories.Transaction.Add(ctx.Session, new CloseOrderTransaction(order, guest, SystemTime.NowOffset, isDelivery));

            // `GetUsedComboCategories` runs as an argument, before `ToDtoNullSafe`, so its
            // clearing of categories is already done when the DTO is built. `ChequeFooter` is
            // always empty on close.
            return new CloseResult
            {
                LoyaltyResult = result.ToDtoNullSafe(GetUsedComboCategories(ctx.Session, result), activatedCoupons?.ToArray()),
                ChequeFooter = String.Empty
            };
        }

        /// <summary>
        /// Does nothing for an order without a certificate. The sum of not-sent certificate
        /// pay-from-wallet transactions is negated and passed as the payment sum. For example, a
        /// stored sum of -300 becomes 300, and a balance of 250 then throws
        /// `NotEnoughMoneyOnCertificateBalance`.
        /// </summary>
        private static void CheckCertificateConditions(ISession session, PosOrder order)
        {
            if (!order.CertificateId.HasValue)
            {
                return;
            }

            var certificate = Repositories.Certificate.GetById(session, order.CertificateId.Value);
            var notSentTransactionSum = Repositories.Transaction.GetPayFromWalletTransactionsSumOrCount(session, order.Id, jalneLio.Common.Enums.ProgramType.Certificate, null, true, out _);
            var guest = order.GuestId.HasValue ? Repositories.Guest.GetById(session, order.GuestId.Value) : null;
            CheckCertificateCanBeUsed(certificate, guest, -notSentTransactionSum);
        }

        /// <summary>
        /// Checks run in order. A null certificate throws `CertificateNotFound`. When `CanBeUsed`
        /// is false, the first matching reason throws: deleted, blocked, expired, not activated,
        /// then zero or negative balance; if none matches, execution falls through. A guest check
        /// applies only when a guest is given. A balance check applies only when `paymentSum` has a
        /// value. A single-use certificate with a not-sent sum throws `CertificateIsAlreadyUsed`.
        /// </summary>
        private static void CheckCertificateCanBeUsed(Certificate certificate, Guest guest = null, Decimal? paymentSum = null, String number = null, Boolean hasNotSentSum = false)
        {
            if (certificate == null)
            {
                // `number` appears only in this message, so callers pass it when they looked the
                // certificate up by number.
                throw new JalneLioException("Certificate with number " + number + " not found.", Resources.CertificateNotFound);
            }

            if (!certificate.CanBeUsed)
            {
                if (certificate.IsDeleted)
                {
                    throw new JalneLioException(String.Format("Certificate {0} is deleted.", certificate), Resources.CertificateIsDeleted);
                }

                if (certificate.IsBlocked)
                {
                    throw new JalneLioException(String.Format("Certificate {0} was blocked on {1:dd.MM.yyyy} with the reason '{2}'.", certificate, certificate.BlockDate, certificate.BlockReason), String.Format(Resources.CertificateIsBlockedWithReason, certificate.Number, certificate.BlockDate, certificate.BlockReason));
                }

                if (certificate.IsExpired)
                {
                    throw new JalneLioException(String.Format("Certificate {0} is expired.", certificate), Resources.CertificateIsExpired);
                }

                if (!certificate.IsActivated)
                {
                    throw new JalneLioException(String.Format("Certificate {0} is not activated.", certificate), Resources.CertificateIsNotActivated);
                }

                if (certificate.Balance <= 0)
                {
                    throw new JalneLioException(String.Format("Certificate {0} balance is empty.", certificate), Resources.CertificateBalanceIsEmpty);
                }
            }

            // Given a guest, this throws if the certificate is tied to a different `GuestId`, or
            // if it has a `MainServerGuestId` but no `GuestId`. The `&&` inside binds before the
            // `||`.
            if(guest != null && (certificate.GuestId.HasValue && !certificate.GuestId.Equals(guest.Id) || (certificate.MainServerGuestId.HasValue && !certificate.GuestId.HasValue)))
            {
                throw new JalneLioException(String.Format("Guest {0} can't use certificate {1}. It is binded to another guest ({2}).", guest, certificate, certificate.GuestIdForLog),String.Format(Resources.CertificateBelongsToGuestDiffferentFromOrder, certificate.Number));
            }

            if (paymentSum.HasValue && certificate.Balance < paymentSum)
            {
                throw new JalneLioException(String.Format("Certificate {0} balance is less then required payments sum: {1}.", certificate, paymentSum),
                                           Resources.NotEnoughMoneyOnCertificateBalance);
            }

            if (certificate.CertificateType == CertificateType.SingleUse && hasNotSentSum)
            {
                throw new JalneLioException(String.Format("Certificate {0} already used.", certificate), Resources.CertificateIsAlreadyUsed);
            }
        }

        /// <summary>
        /// `GetById` is used without a null check, so a missing order is not reported here as
        /// `OrderNotFound`.
        /// </summary>
        private void CancelPayInternal(CallContext ctx, [NotNull] CancelPayRequest request)
        {
            if (ctx == null)
            {
                throw new ArgumentNullException("ctx");
            }

            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            var order = Repositories.Order.GetById(request.OrderId);
            CancelPayImpl(ctx.Session, order, request.TransactionId);
        }

        /// <summary>
        /// Reverses this order's balance payments for the given transaction; an order without a
        /// guest or certificate only logs an error and returns.
        /// </summary>
        private void CancelPayImpl([NotNull] ISession session, [NotNull] PosOrder order, Guid transactionId)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (order == null)
            {
                throw new ArgumentNullException("order");
            }

            Log.Debug("Cancel pay for order " + order.Number + "(" + order.Id + ")" + TerminalIdForLog);
            if (order.GuestId == null && order.CertificateId == null)
            {
                //Иногда прилетал CancelPay для заказа не привязанного к гостю. Очевидно, у нас были инциденты в Repository.Order::GetById, но причина нам не известна.
                Log.Error("Order " + order.Id + " is not binded to user. Nothing to cancel.");
                return;
            }

            // Отменяем транзакции с типами Pay или PayFromCertificateBalance, созданные для данного заказа
            loyaltyService.CancelPayment(session, order, transactionId);
        }

        /// <summary>
        /// A missing order throws `OrderNotFound`. On success the result carries an empty string.
        /// </summary>
        private RefundResult RefundInternal(CallContext ctx, [NotNull] RefundRequest request)
        {
            if (ctx == null)
            {
                throw new ArgumentNullException("ctx");
            }

            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            var order = Repositories.Order.TryGetById(request.OrderId);
            if (order == null)
            {
                throw new JalneLioException("Order with id " + request.OrderId + " is not found.", Resources.OrderNotFound, JalneLioFaultReason.OrderNotFound);
            }

            Log.Debug("Refund for order " + order.Number + " (" + order.Id + ")" + TerminalIdForLog);
            RefundImpl(ctx.Session, request, order);
            return new RefundResult(String.Empty);
        }

        /// <summary>
        /// An order with no guest, no certificate and no coupons is logged and skipped. Otherwise
        /// the loyalty result is aborted first and the bound coupons are deactivated after it.
        /// </summary>
        private void RefundImpl([NotNull] ISession session, [NotNull] RefundRequest request, [NotNull] PosOrder order)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            var orderId = request.OrderId;

            if (order.GuestId == null && order.CertificateId == null && order.CouponIds.IsNullOrEmpty())
            {
                Log.Info(String.Format("Refund is called for anonymous order: {0}. Skipping refund.", request));
                return;
            }

            Log.Debug("Aborting loyalty result for order " + order.Number + " (" + orderId + ").");
            loyaltyService.AbortLoyaltyResult(session, order);
            CouponDeactivation(session, order);
            Log.Debug("Refund for order " + order.Number + " (" + order.Id + ") is successful.");
        }

        /// <summary>
        /// Reset and abort share `ResetImpl` and differ only in the transaction type and
        /// `ResetMode` they pass.
        /// </summary>
        private void ResetInternal(CallContext ctx, [NotNull] ResetRequest request)
        {
            if (ctx == null)
            {
                throw new ArgumentNullException("ctx");
            }

            if (request == null)
            {
                throw new ArgumentNullException("request");
            }


            Log.Debug("Reset for order " + request.OrderId + TerminalIdForLog);
            ResetImpl<ResetOrderTransaction>(ctx, request.OrderId, ResetMode.Reset);
        }

        private void AbortInternal(CallContext ctx, [NotNull] AbortRequest request)
        {
            if (ctx == null)
            {
                throw new ArgumentNullException("ctx");
            }

            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            Log.Debug("Abort for order " + request.OrderId + TerminalIdForLog);
            ResetImpl<AbortOrderTransaction>(ctx, request.OrderId, ResetMode.Abort);
        }

        /// <summary>
        /// Abort differs from reset in two places: it skips the closed-order check, and its
        /// transaction records the order sum.
        /// </summary>
        private enum ResetMode
        {
            Abort = 0,
            Reset = 1,
        }

        /// <summary>
        /// Undoes an order. A missing order is logged and the method returns. Otherwise the order
        /// is marked reset and its coupon bindings are cleared before any guest checks, so this
        /// happens even for anonymous orders. The branches then check, in order: no guest or
        /// certificate, reset of a closed order, an order already aborted, and an order never
        /// closed. Each of these returns early. The final branch reverses wallet refills and
        /// counter changes before the transaction of type `T` is written.
        /// </summary>
        private static void ResetImpl<T>(CallContext ctx, Guid orderId, ResetMode mode) where T : Transaction, new()
        {
            if (ctx == null)
            {
                throw new ArgumentNullException("ctx");
            }

            // Может случиться если произойдет коммит/откат транзакции на стороне biz.Server. Тогда ни в Order, ни в Guest ничего найти не смогу
            var order = Repositories.Order.TryGetById(orderId);
            if (order == null)
            {
                Log.Info("Order (" + orderId + ") not found.");
                return;
            }

            // Once `IsReset` is saved, `CreateOrUpdateOrder` throws for this order, so later
            // checkins and updates are refused.
            order.IsReset = true;
            Repositories.Order.Update(order);

            CancelCoupons(order);

            Guest guest;
            if (order.GuestId == null && order.CertificateId == null)
            {
                Log.Warn("Order " + orderId + " is not binded to guest or certificate.");
                return;
            }
            //При попытке сделать Reset счета, добавила проверку на то является ли заказ закрытым не из-за Reset/Abort, что может произойти в разных экзимплярах клиента
            else if (mode != ResetMode.Abort && Repositories.Transaction.CheckIfExistsByOrderId<CloseOrderTransaction>(ctx.Session, orderId))
            {
                Log.Warn(String.Format("Incorrect use of {0}. Order {1} is closed.", mode, orderId));
                return;
            }
            //При попытке сделать Abort счета, добавила проверку на то является ли заказ аборированным не из-за Reset/Abort, что может произойти в разных экзимплярах клиента
            else if (Repositories.Transaction.CheckIfExistsByOrderId<AbortOrderTransaction>(ctx.Session, orderId))
            {
                Log.Warn(String.Format("Incorrect use of {0}. Order {1} is aborted.", mode, orderId));
                return;
            }
            else if (!Repositories.Transaction.CheckIfExistsByOrderId<CloseOrderTransaction>(ctx.Session, orderId))
            {
                // Если заказ не был закрыт (Close), то сбрасываем все не подтвержденные транзакции
                Log.Warn("Order " + orderId + " was not closed. Resetting unconfirmed transactions.");
                // For an order that was never closed, only its unconfirmed transactions are
                // cleared and no reset or abort transaction is written.
                Repositories.Transaction.ClearUnconfirmedTransactions(ctx.Session, orderId, true);
                return;
            }
            else
            {
                Log.Debug("Resetting wallet refills for order " + order.Number + " (" + order.Id + ").");

                guest = null;
                if (order.GuestId.HasValue)
                {
                    guest = Repositories.Guest.GetById(ctx.Session, order.GuestId.Value);
                    // Refills that were charged to the guest from this order are reset, and their
                    // total is used only for logging.
                    var refillAmount = CancelWalletRefills(ctx.Session, order, guest);
                    if (refillAmount > 0)
                    {
                        Log.Debug(string.Format("Reset wallet refills for total {0} for order {1} ({2}), for guest.", refillAmount, order.Number, order.Id));
                    }

                    // Refills that this order gave the guest's referrer are reset as well.
                    if (guest.ReferrerId != null)
                    {
                        Guest referrer = Repositories.Guest.GetById(ctx.Session, guest.ReferrerId.Value);
                        if (CancelWalletRefills(ctx.Session, order, referrer) > 0)
                            Log.Debug(string.Format("Reset wallet refills for total {0} for order {1} ({2}), for referrer {3}.", refillAmount, order.Number, order.Id, referrer.Id));
                    }

                    // This runs only when the order has a guest, because the counter changes are
                    // tied to a guest.
                    CancelCounterChanges(ctx.Session, order);
                }
            }

            // The `new()` constraint lets both transaction types be created here. `Guest` stays
            // null for an order that has only a certificate.
            var transaction = new T
            {
                CreatedOn = SystemTime.NowOffset,
                OrderId = order.Id,
                Guest = guest,
                CertificateId = order.CertificateId
            };
            if (mode == ResetMode.Abort)
            {
                // Checks that `T` matches the abort mode. An abort records `SumAfterAllDiscounts`
                // as its sum.
                if (!(transaction is AbortOrderTransaction abortTransaction))
                {
                    throw new InvalidOperationException("Unexpected type '" + transaction.GetType().Name + "' for AbortOrderTransaction.");
                }

                abortTransaction.Sum = order.SumAfterAllDiscounts;
                Repositories.Transaction.Add(ctx.Session, abortTransaction);
            }
            else
            {
                Repositories.Transaction.Add(ctx.Session, transaction);
            }
        }

        /// <summary>
        /// Resets every not-reset refill transaction for this guest and order and returns their
        /// combined `Sum`, or 0 when there are none. The sum is taken from the same collection
        /// after the resets.
        /// </summary>
        private static Decimal CancelWalletRefills(ISession session, PosOrder order, Guest guest)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (order == null)
            {
                throw new ArgumentNullException("order");
            }

            if (guest == null)
            {
                throw new ArgumentNullException("guest");
            }

            var transactions = Repositories.Transaction.GetNotResetRefillWalletFromOrderTransactions(session, guest, order.Id);
            if (!transactions.Any())
            {
                return 0;
            }

            foreach (var transaction in transactions)
            {
                Repositories.Transaction.ResetTransaction(session, transaction);
            }

            return transactions.Sum(x => x.Sum);
        }

        /// <summary>
        /// Reverses each counter change recorded for the order by processing the opposite change,
        /// so a `ValueDiff` of +5 is processed as -5 for the same guest and counter. `ToList` fixes
        /// the set of transactions before any of them is processed.
        /// </summary>
        private static void CancelCounterChanges(ISession session, PosOrder order)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (order == null)
            {
                throw new ArgumentNullException("order");
            }

            var changeCounterValueTransactions = Repositories.Transaction.GetAllByOrderId<ChangeCounterValueTransaction>(session, order.Id).ToList();
            if (!changeCounterValueTransactions.Any())
                return;

            var operationProcessor = new OperationProcessor(session);
            foreach (var transaction in changeCounterValueTransactions)
            {
                operationProcessor.Process(new ChangeCounterValueOperation(transaction.Guest.Id, transaction.CounterMetricId, -transaction.ValueDiff, Guid.Empty),
                                           transaction.OrderId.Value, order.TerminalGroupId);
            }
        }

        /// <summary>
        /// Picks the most profitable candidate for the group from the request items and returns its
        /// price modification. When no candidate exists it returns 0, never null.
        /// </summary>
        private static decimal? GetComboProductPriceInternal(CallContext ctx, GetComboProductPriceRequest request)
        {
            if (ctx == null)
            {
                throw new ArgumentNullException(nameof(ctx));
            }

            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var comboGroup = GetComboGroup(ctx.Session, request.ComboSourceActionId, request.Group.ComboGroupId);
            var mostProfitableProduct = BaseComboAction<ComboActionSettings>.GetMostProfitableProductCandidate(comboGroup, request.Group.OrderItemWithModifiers.Select(PosToEngineConverter.FromDto).ToArray());
            return mostProfitableProduct?.PriceModificationAmount ?? 0;
        }

        /// <summary>
        /// `Single` throws if the action has no group with that id, or more than one.
        /// </summary>
        private static IComboGroup GetComboGroup(ISession session, Guid comboSourceActionId, Guid comboGroupId)
        {
            var (comboAction, _) = GetComboAction(session, comboSourceActionId);
            return comboAction.Settings.Groups.Single(g => g.Id == comboGroupId);
        }

        /// <summary>
        /// An unknown action id throws `InvalidOperationException`. The direct cast throws
        /// `InvalidCastException` when the action is not a combo action. The campaign is returned
        /// with the action so callers can fill in `ProgramId`.
        /// </summary>
        private static (IComboAction, MarketingCampaign) GetComboAction(ISession session, Guid comboSourceActionId)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            var marketingCampaignAction = Repositories.MarketingCampaignAction.GetById(session, comboSourceActionId);

            if (marketingCampaignAction == null)
            {
                throw new InvalidOperationException($"Marketing campaign action {comboSourceActionId} not found.");
            }

            var comboAction = (IComboAction)OrderActionConditionFactory.GetAction(marketingCampaignAction);
            return (comboAction, marketingCampaignAction.Binding.MarketingCampaign);
        }

        /// <summary>
        /// Returns only the price from `CalculateComboPrice`.
        /// </summary>
        private decimal GetComboPriceInternal(CallContext ctx, GetComboPriceRequest request)
        {
            return CalculateComboPrice(ctx, request).Price;
        }

        /// <summary>
        /// Returns the whole `CalculateComboPrice` result converted to its contract DTO.
        /// </summary>
        private CalculateComboPriceResult CheckAndGetComboPriceInternal(CallContext ctx, GetComboPriceRequest request)
        {
            return CalculateComboPrice(ctx, request).ToDto();
        }

        /// <summary>
        /// Groups are keyed by `ComboGroupId`, so a request with the same group twice throws in
        /// `ToDictionary`. Rounding uses the organization's minimum denomination and decimal
        /// length, together with the combo size and price category from the request.
        /// </summary>
        private LoyaltyProgramEngine.Operations.CalculateComboPriceResult CalculateComboPrice(CallContext ctx, GetComboPriceRequest request)
        {
            if (ctx == null)
            {
                throw new ArgumentNullException(nameof(ctx));
            }

            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var (comboAction, _) = GetComboAction(ctx.Session, request.ComboSourceActionId);
            var groups = request.Groups.ToDictionary(cg => cg.ComboGroupId, cg => cg.OrderItemWithModifiers.Select(PosToEngineConverter.FromDto).ToArray());
            var result = comboAction.CalculateComboPrice(groups, ctx.OrganizationSettings.MinimumDenomination, ctx.OrganizationSettings.DecimalPartLength, true, request.ComboSize, request.PriceCategoryId);
            return result;
        }

        /// <summary>
        /// Collects the category ids used by combo operations and loads the categories that are not
        /// deleted. It then sets `Category` to null on every operation whose category was not
        /// loaded. This changes the loyalty result itself, so it must run before the result is
        /// converted.
        /// </summary>
        private static ICollection<ComboCategory> GetUsedComboCategories(ISession session, LoyaltyResult loyaltyResult)
        {
            var comboOperations = loyaltyResult.DiscountMarketingCampaigns.SelectMany(p => p.Operations.OfType<ComboAvailableOperation>()).Where(op => op.Category != null).ToArray();
            var comboCategoryIds = comboOperations.Select(op => op.Category.Value).Distinct().ToArray();
            var categories = Repositories.ComboCategory.GetAll(session).Where(c => !c.IsDeleted && comboCategoryIds.Contains(c.Id)).ToList();

            foreach (var comboOperation in comboOperations)
            {
                if (!categories.Select(c => c.Id).Contains(comboOperation.Category.Value))
                {
                    comboOperation.Category = null;
                }
            }

            return categories;
        }

        /// <summary>
        /// Registration is allowed when `GuestsCheckinMode` has `AllowRegistration`, and sync is on
        /// whenever `PosSyncMode` is not its default value.
        /// </summary>
        private AuthGuestResult AuthorizeGuest(CallContext ctx, AuthData authData)
        {
            return GuestsHelper.AuthorizeGuest(ctx.Session, authData,
                                               ctx.OrganizationSettings.GuestsCheckinMode.HasFlag(GuestsCheckinMode.AllowRegistration),
                                               ctx.OrganizationSettings.PosSyncMode != default,
                                               uniformSynchronizeService);
        }

        /// <summary>
        /// Returns true, meaning loyalty is not calculated, only for an order flagged with evreRia
        /// discounts that has items. On first sight the order's hash is stored and true is
        /// returned. An unchanged hash returns true again. A changed hash is written over the
        /// stored one and false is returned, so the next identical request returns true.
        /// </summary>
        private static Boolean IgnoreDiscounts(ISession session, Order order, Boolean orderHasEvreRiaDiscounts)
        {
            if (orderHasEvreRiaDiscounts && order.Items.Length != 0)
            {
                var orderHash = session.Get<OrderHash>(order.Id);
                var hashCode = order.GetSimplifiedHashCode();
                if (orderHash == null)
                {
                    session.Save(new OrderHash(order.Id, hashCode));
                    Log.Info(String.Format("Loyalty will not be calculated because order ({0}) has fixed evreRia discounts (created through biz.API).", hashCode));
                    return true;
                }

                if (hashCode == orderHash.HashCode)
                {
                    return true;
                }

                Log.Info(String.Format("Order has fixed evreRia discounts (created through biz.API) but changes are detected. Loyalty should be recalculated. Existing POS order: {0}, current order: {1}",
                                       orderHash.HashCode, hashCode));
                orderHash.HashCode = hashCode;
            }

            return false;
        }

        /// <summary>
        /// Replaces the stored hash with `Int32.MinValue`. The next `IgnoreDiscounts` call then
        /// returns false unless the order's hash equals that value, and it stores the new hash.
        /// </summary>
        private static void ResetHashCode(ISession session, Guid orderId)
        {
            var orderHash = session.Get<OrderHash>(orderId);
            if (orderHash != null)
            {
                Log.Info(String.Format("Order's hashcode has been reset. Old value: {0}, new value: {1}", orderHash.HashCode, Int32.MinValue));
                orderHash.HashCode = Int32.MinValue;
                session.Update(orderHash);
            }
        }

        /// <summary>
        /// Gives every item a new id and runs `UpdateOrderInternal` twice with the same request
        /// object. The first run's discounts set each item's `SumAfterAllDiscounts`, for example
        /// 100 - (10 + 5) = 85. The second run works from those sums and its result is returned.
        /// `Single` throws if a discount names an item id that is not in the request.
        /// </summary>
        private CheckinResult CheckinInternal(CallContext ctx, CheckinRequest request)
        {
            if (ctx == null)
            {
                throw new ArgumentNullException("ctx");
            }

            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            LogCheckinInfo(request);
            request.Order.Items.Foreach(i => i.Id = Guid.NewGuid());

            var authGuestResult = AuthorizeGuest(ctx, request.AuthData);
            var updateOrderRequest = new UpdateOrderRequest(request.Order, request.Delivery, request.ApplicableMarketingCampaignIds, null, null, ChequeGenerationMode.None,
                                                            request.DiscountsMode, false, null, null);

            var discountsByItem = UpdateOrderInternal(ctx, updateOrderRequest, authGuestResult).LoyaltyResult.ProgramResults
                                                                                                    .SelectMany(r => r.Discounts)
                                                                                                    .GroupBy(i => i.OrderItemId);
            foreach (var pair in discountsByItem)
            {
                var item = request.Order.Items.Single(i => i.Id == pair.Key);
                item.SumAfterAllDiscounts = item.Sum - pair.Sum(i => i.DiscountSum);
            }

            return UpdateOrderInternal(ctx, updateOrderRequest, authGuestResult);
        }

        /// <summary>
        /// A missing `AuthData` is written as "&lt;null&gt;" for both the credential and the search
        /// scope.
        /// </summary>
        private static void LogCheckinInfo(CheckinRequest request)
        {
            var message = new StringBuilder("Checkin for order ")
                .Append(request.Order.Number.ToString(), " (", request.Order.Id.ToString(), "), authData ", request.AuthData?.Credential ?? "<null>")
                .Append(" (searchScope ", request.AuthData?.SearchScope.ToString() ?? "<null>")
                .Append("), applicableMarketingCampaignIds ")
                .Join(" ", request.ApplicableMarketingCampaignIds)
                .Append(", ", request.DiscountsMode.ToString(), TerminalIdForLog);
            Log.Debug(message.ToString());
        }

        /// <summary>
        /// Binds a guest to an existing order. `AuthData` is required, the call is refused in
        /// standalone mode, and a missing order throws `OrderNotFound`. `AssertChangeGuest` runs
        /// before `UpdateGuest`, so an order that has already been paid, or a mobile re-binding, is
        /// refused before anything is saved. The referrer is loaded only to fill in the returned
        /// user data.
        /// </summary>
        internal AuthorizeResult AuthorizeInternal(CallContext ctx, AuthorizeRequest request)
        {
            if (request.AuthData == null)
            {
                throw new ArgumentNullException("AuthData");
            }

            AssertIfStandaloneMode();

            var order = Repositories.Order.TryGetById(request.OrderId);
            if (order == null)
            {
                throw new JalneLioException(String.Format("Order with id {0} is not found", request.OrderId), Resources.OrderNotFound, JalneLioFaultReason.OrderNotFound);
            }

            Log.Debug(String.Format("Authorize for order {0} ({1}), authData {2} (searchScope {3}){4}", order.Number, order.Id, request.AuthData.Credential,
                                    request.AuthData.SearchScope, TerminalIdForLog));

            var authGuestResult = AuthorizeGuest(ctx, request.AuthData);
            AssertChangeGuest(ctx.Session, request.IsMobile, order, authGuestResult.Guest);
            order.UpdateGuest(authGuestResult);
            Repositories.Order.Update(order);
            Log.Debug(String.Format("Authorize result for order {0} ({1}): {2}", order.Number, request.OrderId, authGuestResult));

            var referrer = authGuestResult.Guest?.ReferrerId != null ? Repositories.Guest.GetById(ctx.Session, authGuestResult.Guest.ReferrerId.Value) : null;
            var userData = authGuestResult.Guest != null ? UserDataConverter.ToDto(authGuestResult.Guest, referrer) : null;
            return new AuthorizeResult(userData, authGuestResult.CardTrack, authGuestResult.CardNumber);
        }

        /// <summary>
        /// An order without a guest is only logged. A closed order throws. Otherwise the guest id,
        /// credential and auth type are cleared and the order is saved. The order's unconfirmed
        /// transactions are then cleared and its discount hash is reset, so fixed discounts are
        /// calculated again.
        /// </summary>
        private static void UnbindGuestFromOrderInternal(CallContext ctx, UnbindGuestFromOrderRequest request)
        {
            Log.Debug(String.Format("Unbind guest from order {0}{1}", request.OrderId, TerminalIdForLog));
            var order = Repositories.Order.GetById(request.OrderId);
            if (!order.GuestId.HasValue)
            {
                Log.Info(String.Format("Can not unbind guest from order {0}. Order does not contain guest", request.OrderId));
                return;
            }

            if (Repositories.Transaction.IsOrderClosed(ctx.Session, request.OrderId))
            {
                throw new JalneLioException("Can not unbind guest from closed order.", Resources.CannotUnbindGuestFromOrder, JalneLioFaultReason.OrderAlreadyClosed);
            }

            order.GuestId = null;
            order.AuthCredential = null;
            order.AuthType = default(AuthType);
            Repositories.Order.Update(order);
            Repositories.Transaction.ClearUnconfirmedTransactions(ctx.Session, request.OrderId, true);
            ResetHashCode(ctx.Session, request.OrderId);
        }

        /// <summary>
        /// This entry point logs the request and runs the update with no authorized guest.
        /// </summary>
        internal CheckinResult UpdateOrderInternal(CallContext ctx, UpdateOrderRequest request)
        {
            if (ctx == null)
            {
                throw new ArgumentNullException("ctx");
            }

            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            LogUpdateOrderInfo(request);
            return UpdateOrderInternal(ctx, request, null);
        }

        /// <summary>
        /// Activation info is logged when present. Otherwise the plain activated-conditions list is
        /// logged, or an empty list when that is null.
        /// </summary>
        private static void LogUpdateOrderInfo(UpdateOrderRequest request)
        {
            var message = new StringBuilder("Update for order ").Append(request.Order.Number.ToString(), " (", request.Order.Id.ToString(), "), coupons ");
            if (request.Coupons != null)
            {
                message.Join(", ", request.Coupons);
            }

            message.Append(", activated manual conditions ");
            if (request.ManualConditionsActivationInfo != null)
            {
                message.Join(", ", request.ManualConditionsActivationInfo);
            }
            else
            {
                message.Join(", ", request.ActivatedManualConditions ?? Array.Empty<Guid>());
            }

            message.Append(", ", request.DiscountsMode.ToString(), TerminalIdForLog);
            Log.Debug(message.ToString());
        }

        /// <summary>
        /// Runs the shared checkin and update path. It records the terminal group, creates or
        /// updates the order, syncs coupon bindings and manual conditions, and saves the order if
        /// anything changed. It then optionally simulates wallet payments, runs the loyalty engine
        /// and its discount processor, and builds the response. Coupon binding can throw, which
        /// stops the call before the engine runs.
        /// </summary>
        private CheckinResult UpdateOrderInternal(CallContext ctx, UpdateOrderRequest request, AuthGuestResult authorizedGuest)
        {
            UpdateTerminalData(ctx, request.Order);

            // The builder starts in `DiscountsMode.None`. `CreateOrUpdateOrder` then sets its real
            // mode through `SetIgnoreDiscountsMode`.
            var builder = new LoyaltyEngineContextBuilder(ctx.Session, offlineStatusChecker, request.ChequeGenerationMode, request.PaymentMarketingCampaigns, DiscountsMode.None,
                                                          request.ActivatedManualConditions, loyaltyEnginePrintService, posMonitoringService, isLoyaltyTraceEnabled, false);

            Boolean needUpdateOrder;
            // `IgnoreDiscounts` runs as an argument, before `CreateOrUpdateOrder`, and may already
            // have saved or changed the order's hash.
            var order = CreateOrUpdateOrder(builder, ctx.Session, request.Order, request.Delivery, authorizedGuest, false, request.DiscountsMode, out needUpdateOrder,
                                            IgnoreDiscounts(ctx.Session, request.Order, request.HasEvreRiaDiscounts), request.HasEvreRiaDiscounts);
            // Each step is combined with `|=`, so one order save covers order, coupon and
            // manual-condition changes.
            needUpdateOrder |= CreateOrUpdateCouponBindings(ctx, order, request.Coupons);

            // A plain list is applied only when no activation info is sent. Otherwise the info
            // updates the order's set, and the result is written back to the request and the
            // builder. In `CheckinInternal` this write-back means the second run takes the
            // plain-list branch with the set from the first run.
            if (request.ManualConditionsActivationInfo == null && request.ActivatedManualConditions != null)
            {
                needUpdateOrder |= SetActivatedManualConditions(order, request.ActivatedManualConditions);
            }
            else
            {
                needUpdateOrder |= CreateOrUpdateManualConditionsActivationInfo(order, request.ManualConditionsActivationInfo);
                request.ActivatedManualConditions = order.ActivatedManualConditions.ToArray();
                CollectionHelper.Set(builder.ActivatedManualConditions, request.ActivatedManualConditions);
            }

            if (needUpdateOrder)
            {
                Repositories.Order.Update(order);
            }

            if (request.DynamicDiscounts != null && request.DynamicDiscounts.Any())
            {
                // A repeated `ManualConditionId` in the dynamic discounts throws in
                // `ToDictionary`.
                builder.DynamicDiscounts = request.DynamicDiscounts.ToDictionary(el => el.ManualConditionId, el => el.Sum);
            }

            // Payments are simulated only for an order with a guest, a request with payments, and
            // `Apply` discounts mode.
            var simulatePayments = order.GuestId.HasValue && !request.Payments.IsNullOrEmpty() && request.DiscountsMode == Quarimex.Pos.Contracts.Data.DiscountsMode.Apply;
            // The order's paid sums are saved here so the `finally` block can put them back.
            var initialSums = simulatePayments ? PaymentHelper.GetPaidSumsSnapshot(order) : null;

            LoyaltyResult loyaltyResult;
            OrderRelatedLoyaltyEngineContext engineContext;
            try
            {
                if (simulatePayments)
                {
                    Log.Debug(String.Format("Starting simulate of payment for order {0} ({1})", order.Number, order.Id));
                    // Stale simulated entries for the order are removed before simulating. The
                    // `finally` block removes the new ones and warns if none are found.
                    PaymentHelper.SimulatedTransactions.TryRemove(order.Id, out _);
                    foreach (var payment in request.Payments)
                    {
                        var guest = Repositories.Guest.GetById(ctx.Session, order.GuestId.Value);
                        // A wallet already charged by a not-reset pay or hold transaction on this
                        // order is not simulated again.
                        var alreadyPaidFromWallet = Repositories.Transaction.GetNotResetPayFromBalanceOrHoldMoneyTransactions(ctx.Session, guest, order.CertificateId, order.Id)
                                                                .Any(t => t.Wallet.Id == payment.WalletId);
                        if (!alreadyPaidFromWallet)
                        {
                            loyaltyService.PayFromBalances(ctx.Session, new PayRequest(order.Id, Guid.NewGuid(), new[] { payment }), order, offlineStatusChecker,
                                                           posMonitoringService, simulatePay: true);
                        }
                    }
                }

                (loyaltyResult, engineContext) = orderLoyaltyEngine.GetLoyaltyResultWithContext(builder.Get, LoyaltyEngineHelper.GetEditOrderItemSumWithDiscountOperationAction(order));
                // The processor depends on the engine context's discount mode. A null processor
                // means no operations are processed.
                var discountOperationProcessor = GetDiscountOperationProcessor(ctx, engineContext);
                discountOperationProcessor?.ProcessOperations(order, loyaltyResult.Operations, false);
            }
            finally
            {
                // Rolls back in `finally`, so the simulated state is undone even when the engine
                // throws.
                if (simulatePayments)
                {
                    Log.Debug(String.Format("Rolling back changes of simulating of payment for order {0} ({1})", order.Number, order.Id));
                    if (!PaymentHelper.SimulatedTransactions.TryRemove(order.Id, out _))
                    {
                        Log.Warn(String.Format("No simulated payment transactions found to remove for order {0} ({1})", order.Number, order.Id));
                    }

                    PaymentHelper.RestorePaidSums(order, initialSums);
                }
            }

            // A footer is produced only when a cheque is requested and the engine returned
            // printable text. It starts with a newline.
            var chequeFooter = request.ChequeGenerationMode != ChequeGenerationMode.None && !loyaltyResult.PrintableCommentXml.IsNullOrWhiteSpace()
                ? Environment.NewLine + loyaltyResult.PrintableCommentXml
                : null;
            var userData = engineContext.Guest != null ? UserDataConverter.ToDto(engineContext.Guest) : null;
            var applicableMarketingCampaignInfos = GetApplicableMarketingCampaignInfos(loyaltyResult);
            var activeCoupons = GetActiveCoupons(ctx.Session, order, loyaltyResult.ActivatedCoupons)?.Select(c => CouponConverter.ToDto(c)).ToArray();

            return new CheckinResult
            {
                UserData = userData,
                LoyaltyResult = LoyaltyResultConverter.ToDto(loyaltyResult, GetUsedComboCategories(ctx.Session, loyaltyResult), activeCoupons),
                ApplicableMarketingCampaignInfos = applicableMarketingCampaignInfos,
                ChequeFooter = chequeFooter
            };
        }

        /// <summary>
        /// Returns the combo categories that are not deleted, plus combo specifications grouped by
        /// campaign. When `IncludeNotActive` is false, the bindings are fetched with the
        /// active-only flag and each campaign is also checked against the current time.
        /// </summary>
        private CombosInfoResult GetCombosInfoInternal(CallContext ctx, GetCombosInfoRequest request)
        {
            if (ctx == null)
            {
                throw new ArgumentNullException("ctx");
            }

            var comboCategories = Repositories.ComboCategory.GetAll(ctx.Session)
                                              .Where(c => !c.IsDeleted)
                                              .Select(c => LoyaltyResultConverter.ToDto(c));

            var comboData = GetComboActions(PosToEngineConverter.GetBindings(ctx.Session, SystemTime.Now, !request.IncludeNotActive)
                                                                .SelectMany(b => b.Value)
                                                                .Select(b => new CampaignActions(b)));

            var comboSpecifications = new List<ComboSpecification>(comboData.allComboActions.Count);
            var now = SystemTime.Now;
            foreach (var binding in comboData.groupedBindings)
            {
                // Every binding in a group shares one campaign id, so the first binding's campaign
                // info stands for the whole group.
                if (request.IncludeNotActive || binding.Value.First().CampaignInfo.IsActiveForDate(now))
                {
                    comboSpecifications.AddRange(GetCampaignSpecifications(comboData.actionsIdsByPrograms[binding.Key], comboData.allComboActions, binding.Key));
                }
            }

            return new CombosInfoResult
            {
                ComboCategories = comboCategories.ToArray(),
                ComboSpecifications = comboSpecifications.ToArray()
            };
        }

        /// <summary>
        /// Unlike `ConvertActionToSpecification`, this also fills in `Code` and `ComboSizes`. The
        /// latter stays null when the action has no size scale.
        /// </summary>
        private static ComboSpecification GetComboSpecificationInternal(CallContext ctx, GetComboSpecificationRequest request)
        {
            var (comboAction, marketingCampaign) = GetComboAction(ctx.Session, request.SourceActionId);
            return new ComboSpecification
            {
                Code = comboAction.Settings.Code,
                ProgramId = marketingCampaign.Id,
                Groups = comboAction.Settings.Groups.Select(g => LoyaltyResultConverter.ToDto(g)).ToArray(),
                Name = comboAction.Name,
                CategoryId = comboAction.CategoryId,
                PriceModification = comboAction.Settings.PriceModificationQuantity,
                PriceModificationType = LoyaltyResultConverter.ToDto(comboAction.Settings.PriceModificationType),
                ComboSizes = comboAction.Settings.SizeScale?.Sizes,
                SourceActionId = comboAction.Id,
                SortOrder = comboAction.Settings.SortOrder
            };
        }

        /// <summary>
        /// Returns an empty non-optimal result when auto-pick is off. Otherwise it builds an engine
        /// context for the stored order, keeps the bindings whose conditions are met, and picks the
        /// best combos from items not yet in a combo. The result is grouped by campaign and reports
        /// whether the pick was optimal.
        /// </summary>
        private OptimalCombosResult PickOptimalCombosInternal(CallContext ctx, GetOptimalCombosRequest request)
        {
            if (!posSettingsManager.ComboAutoPickEnabled)
            {
                return new OptimalCombosResult(Array.Empty<OptimalProgramCombosResult>(), false);
            }

            var order = Repositories.Order.GetById(request.OrderId);
            var engineContext = new LoyaltyEngineContextBuilder(ctx.Session, offlineStatusChecker, request.ChequeGenerationMode, request.PaymentMarketingCampaigns, DiscountsMode.None,
                                                                CollectionHelper.ToHashSetOrNull(request.ActivatedManualConditions), loyaltyEnginePrintService, posMonitoringService,
                                                                isLoyaltyTraceEnabled, false) { Order = order }.Get();
            var satisfiedBindings = orderLoyaltyEngine.CheckActionsConditionsBindings(engineContext).SatisfiedBindings.Values;
            var comboData = GetComboActions(satisfiedBindings);

            // Grouping by `SourceItem` and taking the keys gives each source item once.
            var orderItems = engineContext.OrderItems
                                          .Where(x => x.ComboInformation == null)
                                          .GroupBy(x => x.SourceItem)
                                          .Select(x => x.Key)
                                          .ToList();

            TimeSpan? timeout = null;
            if (request.TimeoutTicks.HasValue)
            {
                // Without `TimeoutTicks` the timeout stays null.
                timeout = TimeSpan.FromTicks(request.TimeoutTicks.Value);
            }

            var comboPickResult = BestOrderCombosPicker.PickBestCombos(comboData.allComboActions, orderItems, engineContext.Organization.MinimumDenomination,
                                                                       engineContext.Organization.DecimalPartLength, timeout, order.PriceCategoryId);
            // A non-optimal pick is logged with the order items as JSON and still returned.
            if (!comboPickResult.IsOptimal)
            {
                var message = JsonConvert.SerializeObject(new { Message = "Could not pick optimal combos due to timeout.", OrderItems = orderItems });
                Log.Warn(message);
            }

            var programCombos = comboData.groupedBindings.Select(binding => new OptimalProgramCombosResult
            {
                ProgramId = binding.Key,
                Combos = GetCampaignSpecifications(comboData.actionsIdsByPrograms[binding.Key], comboData.allComboActions, binding.Key),
                OptimalCombosCombination = GetComboCombinations(comboData.actionsIdsByPrograms[binding.Key], comboPickResult.CombosPicked)
            }).ToArray();

            return new OptimalCombosResult(programCombos, comboPickResult.IsOptimal);
        }

        /// <summary>
        /// Removes repeated bindings through a hash set and groups them by campaign id. For each
        /// campaign it records the ids of its combo actions. It also builds one list of all combo
        /// actions. The three views are used together by the combo endpoints.
        /// </summary>
        private static ComboData GetComboActions(IEnumerable<ICampaignActions<IOrderRelatedAction>> campaignActions)
        {
            var uniqueCampaignActions = EnumerableExtensions.ToHashSetOrEmpty(campaignActions);
            var groupedBindings = uniqueCampaignActions.GroupBy(binding => binding.CampaignInfo.Id).ToDictionary(g => g.Key);
            var actionsIdsByPrograms = groupedBindings.ToDictionary(
                g => g.Key,
                g => CollectionHelper.ToHashSetOrNull(g.Value.SelectMany(binding => binding.Actions.OfType<IComboAction>().Select(y => y.Id))));
            var allComboActions = uniqueCampaignActions.SelectMany(x => x.Actions).OfType<IComboAction>().ToList();
            return new ComboData(groupedBindings, actionsIdsByPrograms, allComboActions);
        }

        /// <summary>
        /// Keeps the combo actions whose ids belong to the campaign and converts each one to a
        /// specification for that campaign.
        /// </summary>
        private static ComboSpecification[] GetCampaignSpecifications(ICollection<Guid> campaignActionsId, IEnumerable<IComboAction> comboActions, Guid marketingCampaignId)
        {
            return comboActions.Where(x => campaignActionsId.Contains(x.Id))
                                                .Select(a => ConvertActionToSpecification(a, marketingCampaignId))
                                                .ToArray();
        }

        /// <summary>
        /// Keeps the picked combos whose action belongs to the campaign.
        /// </summary>
        private static AvailableCombo[] GetComboCombinations(ICollection<Guid> campaignActionsId, IEnumerable<AssembledCombo> assembledCombos)
        {
            return assembledCombos.Where(x => campaignActionsId.Contains(x.ActionId))
                                           .Select(ConvertAssembledToAvailable)
                                           .ToArray();
        }

        /// <summary>
        /// `OrderItemIds` maps each combo group key to the id of the unit picked for it.
        /// </summary>
        private static AvailableCombo ConvertAssembledToAvailable(AssembledCombo assembledCombo)
        {
            return new AvailableCombo
            {
                SpecificationId = assembledCombo.ActionId,
                OrderItemIds = assembledCombo.Groups.ToDictionary(x => x.Key, x => (Guid?)x.Value.Unit.Id),
                Code = assembledCombo.Code,
                ComboSize = assembledCombo.Size,
                KitchenTag = assembledCombo.KitchenTag,
                SortOrder = assembledCombo.SortOrder
            };
        }

        /// <summary>
        /// Fills in the fields shared with `GetComboSpecificationInternal` but leaves `Code` and
        /// `ComboSizes` unset.
        /// </summary>
        private static ComboSpecification ConvertActionToSpecification(IComboAction comboAction, Guid marketingCampaignId)
        {
            return new ComboSpecification
            {
                CategoryId = comboAction.CategoryId,
                Groups = comboAction.Settings.Groups.Select(g => LoyaltyResultConverter.ToDto(g)).ToArray(),
                Name = comboAction.Name,
                PriceModification = comboAction.Settings.PriceModificationQuantity,
                PriceModificationType = LoyaltyResultConverter.ToDto(comboAction.Settings.PriceModificationType),
                SourceActionId = comboAction.Id,
                ProgramId = marketingCampaignId,
                SortOrder = comboAction.Settings.SortOrder
            };
        }

        /// <summary>
        /// Runs the engine with `IgnoreDiscounts` to list the payment campaigns. If the request
        /// names no campaigns, all active campaign ids are used. Otherwise the named set is used,
        /// and any active hold campaigns whose hold campaign id is in that set are recorded on the
        /// order.
        /// </summary>
        internal CheckinResult GetPaymentsInternal(CallContext ctx, GetPaymentsRequest request)
        {
            if (ctx == null)
            {
                throw new ArgumentNullException("ctx");
            }

            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            var order = Repositories.Order.GetById(request.OrderId);
            LogGetPaymentsInfo(request, order);

            var appliedHoldMarketingCampaigns = Array.Empty<Guid>();
            HashSet<Guid> paymentMarketingCampaigns;
            if (request.PaymentMarketingCampaigns.IsNullOrEmpty())
            {
                paymentMarketingCampaigns = Repositories.ReadonlyMarketingCampaign.GetAllActiveIds(ctx.Session);
            }
            else
            {
                paymentMarketingCampaigns = EnumerableExtensions.ToHashSetOrEmpty(request.PaymentMarketingCampaigns);
                if (paymentMarketingCampaigns.Count > 0)
                {
                    // `HoldCampaignIdOrThrow` throws for a hold campaign info that has no hold
                    // campaign id.
                    appliedHoldMarketingCampaigns = Repositories.ReadonlyMarketingCampaign.GetActiveHoldCampaignInfos(ctx.Session)
                                                                .Where(mc => paymentMarketingCampaigns.Contains(mc.HoldCampaignIdOrThrow))
                                                                .Select(c => c.Id)
                                                                .ToArray();
                }
            }

            var builder = new LoyaltyEngineContextBuilder(ctx.Session, offlineStatusChecker, ChequeGenerationMode.None, paymentMarketingCampaigns, DiscountsMode.IgnoreDiscounts,
                                                          order.ActivatedManualConditions, loyaltyEnginePrintService, posMonitoringService, isLoyaltyTraceEnabled, false) { Order = order };
            var (loyaltyResult, engineContext) = orderLoyaltyEngine.GetLoyaltyResultWithContext(builder.Get, LoyaltyEngineHelper.GetEditOrderItemSumWithDiscountOperationAction(order));
            var applicableMarketingCampaignInfos = GetApplicableMarketingCampaignInfos(loyaltyResult);
            LogPaymentLimitsAgainstPaidByOrder(ctx.Session, order, applicableMarketingCampaignInfos);

            // The order is saved only when hold campaigns matched, joined with ";" (two ids give
            // "id1;id2"). Otherwise the previously stored value is kept.
            if (appliedHoldMarketingCampaigns.Length != 0)
            {
                order.AppliedHoldMarketingCampaigns = String.Join(";", appliedHoldMarketingCampaigns);
                Repositories.Order.Update(order);
            }

            var userData = engineContext.Guest != null ? UserDataConverter.ToDto(engineContext.Guest) : null;
            // `Select` is applied without a null check, because `GetActiveCoupons` returns an
            // empty array rather than null.
            var coupons = GetActiveCoupons(ctx.Session, order, loyaltyResult.ActivatedCoupons).Select(c => CouponConverter.ToDto(c)).ToArray();

            return new CheckinResult
            {
                UserData = userData,
                LoyaltyResult = LoyaltyResultConverter.ToDto(loyaltyResult, GetUsedComboCategories(ctx.Session, loyaltyResult), coupons),
                ApplicableMarketingCampaignInfos = applicableMarketingCampaignInfos
            };
        }

        /// <summary>
        /// Writes the order number, order id, requested payment campaigns and terminal to the debug
        /// log.
        /// </summary>
        private static void LogGetPaymentsInfo(GetPaymentsRequest request, PosOrder existingOrder)
        {
            var message = new StringBuilder("GetPayments for order ")
                .Append(existingOrder.Number.ToString(), " (", request.OrderId.ToString(), "), applicable campaigns ")
                .Join(", ", request.PaymentMarketingCampaigns ?? Array.Empty<Guid>())
                .Append(TerminalIdForLog);
            Log.Debug(message.ToString());
        }

        /// <summary>
        /// Returns early when the order has neither guest nor certificate, or when every entry has
        /// a `Guid.Empty` campaign id, like the bonus entry from
        /// `GetApplicableMarketingCampaignInfos`. Otherwise it logs, for each wallet, its limit
        /// against the sum already paid by the order, and warns when the limit is lower.
        /// </summary>
        private static void LogPaymentLimitsAgainstPaidByOrder(ISession session, PosOrder order, ApplicableMarketingCampaignInfo[] campaignInfos)
        {
            if (!order.GuestId.HasValue && !order.CertificateId.HasValue || campaignInfos.All(i => i.MarketingCampaignId == Guid.Empty))
            {
                return;
            }

            var guest = order.GuestId.HasValue ? Repositories.Guest.GetById(session, order.GuestId.Value) : null;
            var paidByWallets = Repositories.Transaction.GetNotResetPayFromBalanceOrHoldMoneyTransactions(session, guest, order.CertificateId, order.Id)
                                            .Select(t => (t.Wallet.Id, t.Sum));

            foreach (var (walletId, paymentLimit, paidSum) in PaymentHelper.GetWalletLimitsAgainstPaidByOrder(campaignInfos, paidByWallets))
            {
                if (paymentLimit < paidSum)
                {
                    Log.WarnFormat("GetPayments for order {0} ({1}): payment limit {2} for wallet {3} is less than {4} already paid by the order, Front will fail to distribute the payment.",
                                   order.Number, order.Id, paymentLimit, walletId, paidSum);
                }
                else
                {
                    Log.InfoFormat("GetPayments for order {0} ({1}): payment limit {2} for wallet {3}, already paid by the order {4}.",
                                   order.Number, order.Id, paymentLimit, walletId, paidSum);
                }
            }
        }

        /// <summary>
        /// A new order is converted and added. `needUpdateOrder` is false because `Add` already
        /// saves it. An existing order throws if it has been reset. The builder's discount mode is
        /// set and `AssertChangeGuest` runs before `UpdateFromDto`, so both see the order as
        /// stored. The order is then updated from the DTO and `needUpdateOrder` is true. In both
        /// cases `builder.Order` ends up holding the order.
        /// </summary>
        private static PosOrder CreateOrUpdateOrder(LoyaltyEngineContextBuilder builder,
                                                    [NotNull] ISession session,
                                                    [NotNull] Order orderDto,
                                                    [CanBeNull] Delivery deliveryDto,
                                                    AuthGuestResult authGuestResult,
                                                    Boolean isMobile,
                                                    Quarimex.Pos.Contracts.Data.DiscountsMode requestDiscountsMode,
                                                    out Boolean needUpdateOrder,
                                                    Boolean ignoreDiscounts,
                                                    Boolean? hasEvreRiaDiscounts)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));

            if (orderDto == null)
                throw new ArgumentNullException(nameof(orderDto));

            LogCreateOrUpdateOrderInfo(orderDto, deliveryDto, requestDiscountsMode, hasEvreRiaDiscounts);

            var deliveryBo = deliveryDto != null ? DeliveryConverter.ToBo(deliveryDto) : null;

            var order = Repositories.Order.TryGetById(orderDto.Id);
            if (order == null)
            {
                // Order does not exists ----> adding 
                var orderBo = OrderConverter.ToBo(orderDto, deliveryBo, authGuestResult);
                builder.Order = orderBo;
                needUpdateOrder = false;
                SetIgnoreDiscountsMode(builder, requestDiscountsMode, ignoreDiscounts, orderBo);
                orderBo = Repositories.Order.Add(orderBo);

                return orderBo;
            }
            else
            {
                if (order.IsReset)
                    throw new InvalidOperationException(String.Format("Can't update: order {0} ({1}) is reset", order.Id, order.Number));

                SetIgnoreDiscountsMode(builder, requestDiscountsMode, ignoreDiscounts, order);
                AssertChangeGuest(session, isMobile, order, authGuestResult?.Guest);
                order.UpdateFromDto(orderDto, deliveryBo, authGuestResult, requestDiscountsMode);
                builder.Order = order;
                needUpdateOrder = true;
                return order;
            }
        }

        /// <summary>
        /// Formats numbers with the current culture and writes null for a missing
        /// `hasEvreRiaDiscounts`.
        /// </summary>
        private static void LogCreateOrUpdateOrderInfo(Order orderDto, Delivery deliveryDto, Quarimex.Pos.Contracts.Data.DiscountsMode requestDiscountsMode, Boolean? hasEvreRiaDiscounts)
        {
            var provider = NumberFormatInfo.CurrentInfo;
            Log.Debug(String.Format("Order {0} ({1}) contains:\r\n[{2}]\r\nDelivery: [{3}]\r\nOpen date: {4}\r\nTotal sum: {5}, with discounts: {6}, with existing loyalty discounts: {7}"
                                    + "\r\nDiscountsMode: {8}\r\nHasEvreRiaDiscounts: {9}", orderDto.Number, orderDto.Id, orderDto.Items.ToJson(), deliveryDto.ToJsonOrNull(),
                                orderDto.OpenTimeString, orderDto.Sum.ToString(provider), orderDto.SumAfterDiscount.ToString(provider), orderDto.SumAfterAllDiscounts?.ToString(provider),
                                requestDiscountsMode, hasEvreRiaDiscounts.HasValue ? hasEvreRiaDiscounts.Value.ToString() : null));
        }

        /// <summary>
        /// `ignoreDiscounts` forces `IgnoreDiscounts` mode. Otherwise `DiscountsModeHelper` decides
        /// from the existing order and the requested mode.
        /// </summary>
        private static void SetIgnoreDiscountsMode(LoyaltyEngineContextBuilder builder, Quarimex.Pos.Contracts.Data.DiscountsMode requestDiscountsMode, Boolean ignoreDiscounts, PosOrder existingOrder)
        {
            if (ignoreDiscounts)
            {
                builder.DiscountsMode = DiscountsMode.IgnoreDiscounts;
                return;
            }

            DiscountsModeHelper.SetBuilderDiscountsMode(existingOrder, requestDiscountsMode, builder);
        }

        /// <summary>
        /// Re-binding an order from one guest to another is refused if the current guest already
        /// has not-reset pay or hold transactions on the order, and always refused from the mobile
        /// app. First binding, or passing the same guest again, is allowed.
        /// </summary>
        private static void AssertChangeGuest([NotNull] ISession session, Boolean isMobile, [CanBeNull] PosOrder existingOrder, [CanBeNull] Guest guest)
        {
            // Нельзя менять связку гостя и заказа, если по заказу уже были транзакции
            if (guest != null && existingOrder.GuestId != guest.Id && existingOrder.GuestId != null)
            {
                var guestExisting = Repositories.Guest.GetById(session, existingOrder.GuestId.Value);
                if (Repositories.Transaction.GetNotResetPayFromBalanceOrHoldMoneyTransactions(session, guestExisting, null, existingOrder.Id).Any())
                    throw new InvalidOperationException(String.Format("Can't update order's guest binding for payed order {0}.", existingOrder.Id));
            }


            // Мобильное приложение не может перепривязать гостя к заказу
            if (existingOrder.GuestId != null && guest != null && existingOrder.GuestId != guest.Id && isMobile)
                throw new InvalidOperationException(String.Format("Can't update order's guest binding using mobile application. Order {0}, already binded guest {1}, new guest {2}.", existingOrder.Id, existingOrder.GuestId, guest));
        }

        /// <summary>
        /// Always appends the bonus entry after the wallet operations. It has `Guid.Empty` ids, an
        /// empty payment limit and `NeedVerifyGuest` false.
        /// </summary>
        private ApplicableMarketingCampaignInfo[] GetApplicableMarketingCampaignInfos(LoyaltyResult loyaltyResult)
        {
            var result = new List<ApplicableMarketingCampaignInfo>();

            result.AddRange(this.loyaltyService.GetWalletOperations(loyaltyResult, 1));

            // добавляем bonus программу, чтобы пробросить туда флаг NeedVerifyGuest
            // (имя колонки в БД должно быть похоже на правду для совместимости с фронтами, хотя по смыслу это скорее Not)
            result.Add(new ApplicableMarketingCampaignInfo
            {
                MarketingCampaignId = Guid.Empty,
                Order = 0,
                WalletId = Guid.Empty,
                ProgramName = String.Empty,
                ProgramType = ProgramType.Bonus,
                PaymentLimit = new Quarimex.Pos.Contracts.Data.PaymentLimit(),
                NeedVerifyGuest = false
            });

            return result.ToArray();
        }
        #region BindCertificate
        /// <summary>
        /// Binds a certificate to an order. An empty number throws, a missing order throws
        /// `OrderNotFound`, and the certificate is checked twice. The first check covers its own
        /// status, with the number available for the not-found message. The second covers the
        /// order's guest and single use, based on any not-sent certificate transactions. An active
        /// certificate program wallet must also exist. The order is saved even when the binding did
        /// not change.
        /// </summary>
        private static void BindCertificateInternal([NotNull] CallContext context, [NotNull] BindCertificateRequest request)
        {
            if (request.CertificateNumber.IsNullOrEmpty())
            {
                throw new InvalidOperationException("CertificateNumber must be not empty.");
            }

            var order = Repositories.Order.TryGetById(request.OrderId);
            if (order == null)
            {
                throw new JalneLioException(String.Format("Order with id {0} is not found", request.OrderId), Resources.OrderNotFound, JalneLioFaultReason.OrderNotFound);
            }

            Log.Debug("Bind certificate for order " + order.Number + " (" + order.Id + "), certificate " + request.CertificateNumber + TerminalIdForLog);

            var certificate = Repositories.Certificate.TryGetByNumber(context.Session, request.CertificateNumber);
            CheckCertificateCanBeUsed(certificate, null, null, request.CertificateNumber);
            if (!Repositories.Wallet.TryGetActiveByProgramType(context.Session, jalneLio.Common.Enums.ProgramType.Certificate).Any())
            {
                throw new JalneLioException("Certificate program or its wallet not found.", Resources.CertificateProgramNotFound);
            }

            var guest = order.GuestId.HasValue ? Repositories.Guest.GetById(context.Session, order.GuestId.Value) : null;
            var notSentCertificateTransactionsSum = Repositories.Transaction.GetNotSentCertificateTransactionsSum(context.Session, certificate);
            CheckCertificateCanBeUsed(certificate, guest, null, null, notSentCertificateTransactionsSum != 0);
            if (!order.CertificateId.HasValue || order.CertificateId != certificate.Id)
            {
                Log.Debug(String.Format("Change certificate binding in order {0}. Old certificate: {1}, new certificate: {2}.", order.Id, order.CertificateId, certificate));
                order.CertificateId = certificate.Id;
            }

            Repositories.Order.Update(order);
        }
        #endregion

        /// <summary>
        /// `SetEquals` ignores order and repeats, so [A,B] against {B,A} returns false and nothing
        /// changes.
        /// </summary>
        private static Boolean SetActivatedManualConditions(PosOrder order, Guid[] activatedManualConditions)
        {
            if (order.ActivatedManualConditions.SetEquals(activatedManualConditions))
            {
                return false;
            }

            CollectionHelper.Set(order.ActivatedManualConditions, activatedManualConditions);
            return true;
        }

        /// <summary>
        /// A true value adds the condition and a false value removes it. The method returns true
        /// only if the set actually changed, so with {A}, the info {A:true, B:false} returns false
        /// and {A:false} returns true.
        /// </summary>
        private static Boolean CreateOrUpdateManualConditionsActivationInfo(PosOrder order, IDictionary<Guid, Boolean> manualConditionsActivationInfo)
        {
            if (manualConditionsActivationInfo == null)
            {
                return false;
            }

            Boolean atLeastOneConditionActivationChanged = false;
            foreach (var manualConditionInfo in manualConditionsActivationInfo)
            {
                if (manualConditionInfo.Value)
                {
                    atLeastOneConditionActivationChanged |= order.ActivatedManualConditions.Add(manualConditionInfo.Key);
                    continue;
                }

                atLeastOneConditionActivationChanged |= order.ActivatedManualConditions.Remove(manualConditionInfo.Key);
            }

            return atLeastOneConditionActivationChanged;
        }

        /// <summary>
        /// Passes the front's availability events to the monitoring service.
        /// </summary>
        private void PostFrontMonitoringDataRequestInternal(CallContext callContext, PostFrontMonitoringDataRequest request)
        {
            posMonitoringService.LogPosAvailabilityChanged(request.PosAvailabilityChangedEvents);
        }

        /// <summary>
        /// Records the order's terminal group on the caller's client record. It skips an empty
        /// group id, a missing terminal id, and an unknown client. Any exception is logged as a
        /// warning and swallowed, so the order update goes on.
        /// </summary>
        private void UpdateTerminalData(CallContext ctx, Order order)
        {
            var terminalGroupId = order.TerminalGroupId;
            if (terminalGroupId == Guid.Empty)
                return;

            // Получаем terminalId для записи соотнесения кафеId-группаId, в PosClientInfo
            var terminalId = PosAmbientContext.TerminalId;

            if (String.IsNullOrEmpty(terminalId))
                return;

            try
            {
                var posClientInfo = Repositories.PosClientInfo.TryGetByTerminal(ctx.Session, terminalId);
                if (posClientInfo == null)
                    return;

                posClientInfo.UpdateTerminalGroupId(terminalGroupId.ToString());
                Repositories.PosClientInfo.Update(ctx.Session, posClientInfo);
            }
            catch (Exception)
            {
                Log.Warn("Unable to save TerminalGroupId " + order.TerminalGroupId + " for order " + order.Id + "(" + order.Number + ")");
            }
        }


        /// <summary>
        /// Validates the request, refuses closed orders, and charges balances only for an order
        /// with a guest or certificate. An anonymous order returns true without charging. If
        /// charging fails, the paid sums are restored and the exception is thrown again.
        /// </summary>
        internal Boolean PayInternal([NotNull] CallContext ctx, [NotNull] PayRequest request)
        {
            if (ctx == null)
            {
                throw new ArgumentNullException("ctx");
            }

            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            if (request.Payments == null)
            {
                throw new ArgumentNullException("Payments");
            }

            var order = Repositories.Order.TryGetById(request.OrderId);
            if (order == null)
            {
                throw new JalneLioException(String.Format("Order with id {0} is not found", request.OrderId), Resources.OrderNotFound, JalneLioFaultReason.OrderNotFound);
            }

            Log.DebugFormat("Pay for order {0} ({1}){2}, payments {3}.", order.Number, order.Id, TerminalIdForLog, string.Join(",", request.Payments.Select(p => p.ToString())));
            if (Repositories.Transaction.IsOrderClosed(ctx.Session, request.OrderId))
            {
                throw new InvalidOperationException(String.Format("There is an attempt to process Pay operation on order {0} which is already processed.", request.OrderId));
            }

            if (order.GuestId != null || order.CertificateId != null)
            {
                var initialSums = PaymentHelper.GetPaidSumsSnapshot(order);
                try
                {
                    loyaltyService.PayFromBalances(ctx.Session, request, order, offlineStatusChecker, posMonitoringService, simulatePay: false);
                }
                catch
                {
                    PaymentHelper.RestorePaidSums(order, initialSums);
                    throw;
                }
            }

            return true;
        }

        /// <summary>
        /// Charges the requested payments for real (`simulatePay: false`) and runs the engine. It
        /// then reports the refill amount for each wallet and campaign from the resulting
        /// `RefillWalletInfo` operations. The paid sums are restored in `finally`, whether or not
        /// the call succeeds.
        /// </summary>
        internal GetRefillSumResponse GetRefillSumInternal([NotNull] CallContext ctx, [NotNull] GetRefillSumRequest request)
        {
            var order = Repositories.Order.TryGetById(request.OrderId);
            ValidateRequest(ctx, request, order);

            var initialSums = PaymentHelper.GetPaidSumsSnapshot(order);
            try
            {
                // With no payments, an empty array is used, so the refill is calculated for the
                // order as it stands.
                var payRequest = new PayRequest(order.Id, Guid.NewGuid(), request.Payments ?? Array.Empty<WalletPayment>());
                loyaltyService.PayFromBalances(ctx.Session, payRequest, order, offlineStatusChecker, posMonitoringService, simulatePay: false);

                var builder = new LoyaltyEngineContextBuilder(ctx.Session, offlineStatusChecker, ChequeGenerationMode.None, Array.Empty<Guid>(),
                                                              DiscountsMode.None, Array.Empty<Guid>(), loyaltyEnginePrintService, posMonitoringService, isLoyaltyTraceEnabled, true) { Order = order };
                var (loyaltyResult, engineContext) = orderLoyaltyEngine.GetLoyaltyResultWithContext(builder.Get, LoyaltyEngineHelper.GetEditOrderItemSumWithDiscountOperationAction(order));
                var discountOperationProcessor = GetDiscountOperationProcessor(ctx, engineContext);
                discountOperationProcessor?.ProcessOperations(order, loyaltyResult.Operations, false);

                var refillWalletInfos = loyaltyResult.BalanceOperations.OfType<RefillWalletInfo>().ToArray();
                var bonusResults = refillWalletInfos.Select(op =>
                                                                new BonusProgramResult
                                                                {
                                                                    WalletId = op.BalanceInfo.Wallet.Id,
                                                                    MarketingCampaignId = op.MarketingCampaignId,
                                                                    RefillSum = op.Sum
                                                                }).ToArray();
                return new GetRefillSumResponse(order.Id, bonusResults);
            }
            finally
            {
                PaymentHelper.RestorePaidSums(order, initialSums);
            }
        }

        /// <summary>
        /// Checks, in order, that the order exists and that each payment sum is positive, no more
        /// than `SumAfterDiscount`, and tied to an existing wallet. A guest is required last, so
        /// payment errors are reported before a missing guest.
        /// </summary>
        private static void ValidateRequest(CallContext ctx, GetRefillSumRequest request, PosOrder existingOrder)
        {
            if (existingOrder == null)
            {
                throw new JalneLioException(String.Format("Order with id {0} is not found", request.OrderId), Resources.OrderNotFound, JalneLioFaultReason.OrderNotFound);
            }

            if (request.Payments != null)
            {
                foreach (var payment in request.Payments)
                {
                    if (payment.Sum <= 0)
                    {
                        throw new JalneLioException("Payment sum must be positive", Resources.GetRefillSumPaymentMustBePositive);
                    }

                    if (payment.Sum > existingOrder.SumAfterDiscount)
                    {
                        throw new JalneLioException("Payment sum must be less than order sum", Resources.GetRefillSumPaymentMustBeLessOrderSum);
                    }

                    if (!Repositories.Wallet.Exists(ctx.Session, payment.WalletId))
                    {
                        throw new JalneLioException(String.Format("Wallet with id={0} is not found", payment.WalletId), Resources.WalletNotFound);
                    }
                }
            }

            if (existingOrder.GuestId == null)
            {
                throw new JalneLioException(String.Format("Guest is not authorized for {0}", request.OrderId), Resources.GuestIsNotAuthorized);
            }
        }

        /// <summary>
        /// `FixDiscounts` is checked first, so if both flags are set the unconfirmed-discount
        /// processor wins. With neither flag set it returns null.
        /// </summary>
        private static IDiscountOperationProcessor GetDiscountOperationProcessor(CallContext ctx, OrderRelatedLoyaltyEngineContext engineContext)
        {
            if (engineContext.DiscountsMode.HasFlag(DiscountsMode.FixDiscounts))
            {
                return new UnconfirmedDiscountOperationProcessor(ctx.Session, engineContext.Guest);
            }

            if (engineContext.DiscountsMode.HasFlag(DiscountsMode.UnfixDiscounts))
            {
                return new ClearUnconfirmedDiscountOperationProcessor(ctx.Session);
            }

            return null;
        }

        /// <summary>
        /// Adapts an action-condition binding to `ICampaignActions` by passing through its campaign
        /// info and actions, so the combo code can accept both raw and satisfied bindings.
        /// </summary>
        private class CampaignActions : ICampaignActions<IOrderRelatedAction>
        {
            private ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition> actionConditionBinding;

            public CampaignActions(ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition> actionConditionBinding)
            {
                this.actionConditionBinding = actionConditionBinding;
            }

            public MarketingCampaignInfo CampaignInfo
            {
                get { return actionConditionBinding.CampaignInfo; }
            }

            public IList<IOrderRelatedAction> Actions
            {
                get { return actionConditionBinding.Actions; }
            }
        }

        /// <summary>
        /// Holds the three views built by `GetComboActions`: the bindings grouped by campaign id,
        /// the combo action ids for each campaign, and all combo actions in one list.
        /// </summary>
        private class ComboData
        {
            internal readonly Dictionary<Guid, HashSet<Guid>> actionsIdsByPrograms;
            internal readonly List<IComboAction> allComboActions;
            internal readonly Dictionary<Guid, IGrouping<Guid, ICampaignActions<IOrderRelatedAction>>> groupedBindings;

            public ComboData(Dictionary<Guid, IGrouping<Guid, ICampaignActions<IOrderRelatedAction>>> groupedBindings,
                             Dictionary<Guid, HashSet<Guid>> actionsIdsByPrograms,
                             List<IComboAction> allComboActions)
            {
                this.groupedBindings = groupedBindings;
                this.actionsIdsByPrograms = actionsIdsByPrograms;
                this.allComboActions = allComboActions;
            }
        }
    }
}
