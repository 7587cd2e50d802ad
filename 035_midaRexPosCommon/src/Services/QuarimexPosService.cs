/*
 * Serves the POS loyalty API: public handler fields wrap private methods that each take a
 * CallContext, whose Session every repository call and transaction record runs on. GetAccessToken
 * is separate: under a lock and a transacted call, it checks credentials, derives a terminal id,
 * records client details and returns an encrypted one-hour token. Most order operations share one
 * path. CreateOrUpdateOrder inserts or refreshes the PosOrder from the DTO and attaches it to a
 * LoyaltyEngineContextBuilder, Get builds the engine context, and loyaltyService computes or
 * commits a LoyaltyResult that is converted to DTOs. Close and Pay refuse orders that already have
 * a close transaction. Reset skips closed orders, while Abort reverses wallet refills and counter
 * changes on a closed order and records the reversal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Quarimex.Pos.Contracts;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Converters;
using Quarimex.Pos.Converters.ActionConditionFactories;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.BO.Coupon;
using Quarimex.Pos.Domain.BO.Deliveries;
using Quarimex.Pos.Domain.BO.Guests;
using Quarimex.Pos.Domain.BO.Transaction;
using Quarimex.Pos.Domain.Dal;
using daldeZa.Auth.Security;
using evreRia.LoyaltyProgramEngine.Orders;
using midaRex.Pos.Common.Loyalty;
using midaRex.Pos.Common.Logging;
using midaRex.Pos.Common.RequestPipeline;
using midaRex.Pos.Synchronization.Services;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB.ObjectUpdater;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.Logging;
using jalneLio.Quarimex.Pos.Common;
using jalneLio.Service.Contracts.Front.Exceptions;
using JetBrains.Annotations;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Actions.AutoComboPicker;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.EngineBase.Binding;
using LoyaltyProgramEngine.Operations;
using NHibernate;
using Newtonsoft.Json;
using Brarovo.Framework.Common;
using OrderItem = Quarimex.Pos.Contracts.Data.OrderItem;
using DiscountsMode = LoyaltyProgramEngine.Context.DiscountsMode;
using Guest = Quarimex.Pos.Domain.BO.Guest;
using ProgramType = Quarimex.Pos.Domain.BO.ProgramType;
using CalculateComboPriceResult = Quarimex.Pos.Contracts.Data.CalculateComboPriceResult;
using EngineCalculateComboPriceResult = LoyaltyProgramEngine.Operations.CalculateComboPriceResult;
using EngineCoupon = LoyaltyProgramEngine.Context.Coupon;

namespace midaRex.Pos.Common.Services
{
	/// <summary>
	/// Each handler field adapts one private method to the request pipeline, so callers reach the
	/// service only through these fields and GetAccessToken.
	/// </summary>
	public class QuarimexPosService : BaseQuarimexPosService
	{
		private readonly IAccessTokenService<IAccessTokenData, IAccessToken> apiAccessTokenService;
    private readonly ISharedCacheProvider cacheProvider;
    private readonly PosSettingsManager posSettingsManager;
		private readonly bool isLoyaltyTraceEnabled;
		private readonly ILoyaltyEnginePrintService loyaltyEnginePrintService;
		private readonly QuarimexPosLoyaltyService loyaltyService;
		private readonly IOfflineStatusChecker offlineStatusChecker;
		private readonly PosMonitoringService posMonitoringService;
		/// <summary>
		/// The handlers from AbortHandler to PostFrontMonitoringDataHandler are readonly. Those
		/// from CheckinHandler on are plain public fields and can be reassigned after construction.
		/// </summary>
		public readonly IPosApiHandler<Tuple<CallContext, AbortRequest>, bool> AbortHandler;
		public readonly IPosApiHandler<Tuple<CallContext, CancelPayRequest>, bool> CancelPayHandler;
		public readonly IPosApiHandler<Tuple<CallContext, GetComboPriceRequest>, CalculateComboPriceResult> CheckAndGetComboPriceHandler;
		public readonly IPosApiHandler<Tuple<CallContext, CloseRequest>, CloseResult> CloseHandler;
		public readonly IPosApiHandler<Tuple<CallContext, GetComboPriceRequest>, decimal> GetComboPriceHandler;
		public readonly IPosApiHandler<Tuple<CallContext, GetComboProductPriceRequest>, decimal?> GetComboProductPriceHandler;
		public readonly IPosApiHandler<Tuple<CallContext, RefundExternalRequest>, RefundRequest> GetExternalRefundRequestHandler;
		public readonly IPosApiHandler<Tuple<CallContext, RefundRequest>, RefundResult> RefundHandler;
		public readonly IPosApiHandler<Tuple<CallContext, ResetRequest>, bool> ResetHandler;
		public readonly IPosApiHandler<Tuple<CallContext, PostFrontMonitoringDataRequest>, bool> PostFrontMonitoringDataHandler;
    public IPosApiHandler<Tuple<CallContext, CheckinRequest>, CheckinResult> CheckinHandler;
		public IPosApiHandler<Tuple<CallContext, AuthorizeRequest>, AuthorizeResult> AuthorizeHandler;
		public IPosApiHandler<Tuple<CallContext, UnbindGuestFromOrderRequest>, bool> UnbindGuestFromOrderHandler;
		public IPosApiHandler<Tuple<CallContext, UpdateOrderRequest>, CheckinResult> UpdateOrderHandler;
    public IPosApiHandler<Tuple<CallContext, GetOptimalCombosRequest>, OptimalCombosResult> PickOptimalCombosHandler;
    public IPosApiHandler<Tuple<CallContext, GetPaymentsRequest>, CheckinResult> GetPaymentsHandler;
		public IPosApiHandler<Tuple<CallContext, BindCertificateRequest>, bool> BindCertificateHandler;
		public IPosApiHandler<Tuple<CallContext, PayRequest>, bool> PayHandler;

		/// <summary>
		/// Lock object used only by GetAccessToken, so concurrent token requests run their
		/// credential checks and client-info writes one at a time.
		/// </summary>
		private readonly object syncObject = new object();

		public QuarimexPosService(HibernateSessionManager sessionManager, QuarimexPosLoyaltyService loyaltyService,
			UniformSynchronizeService syncService, IOfflineStatusChecker offlineStatusChecker,
			IAccessTokenService<IAccessTokenData, IAccessToken> apiAccessTokenService, ILoyaltyEnginePrintService loyaltyEnginePrintService, PosMonitoringService posMonitoringService, bool isLoyaltyTraceEnabled,
			ISharedCacheProvider cacheProvider, PosSettingsManager posSettingsManager) : base(sessionManager, syncService) {
      this.loyaltyService = loyaltyService;
			this.offlineStatusChecker = offlineStatusChecker;
			this.apiAccessTokenService = apiAccessTokenService;
			this.loyaltyEnginePrintService = loyaltyEnginePrintService;
			this.posMonitoringService = posMonitoringService;
			this.isLoyaltyTraceEnabled = isLoyaltyTraceEnabled;
      this.cacheProvider = cacheProvider;
      this.posSettingsManager = posSettingsManager;
			// Methods that return a value are wrapped with the constructor. Void methods go
			// through WrapAction to fit the bool-returning handler type.
			CheckinHandler = new FuncContextHandler<CheckinRequest, CheckinResult>(CheckinInternal);
			AuthorizeHandler = new FuncContextHandler<AuthorizeRequest, AuthorizeResult>(AuthorizeInternal);
			UnbindGuestFromOrderHandler = FuncContextHandler<UnbindGuestFromOrderRequest, bool>.WrapAction(UnbindGuestFromOrderInternal);
			UpdateOrderHandler = new FuncContextHandler<UpdateOrderRequest, CheckinResult>(UpdateOrderInternal);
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
		}

		/// <summary>
		/// The lock is taken before CallTransacted, so each token request gets its own transacted
		/// session. The local function below captures every parameter and reassigns terminalId.
		/// </summary>
		public string GetAccessToken(string userName, string password, string terminalId = null, string clientProtocol = null, string clientType = null, string machineName = null, string rmsVersion = null) {
			lock (syncObject) {
				return CallTransacted(session => GetAccessToken(session));
			}

			string GetAccessToken(ISession session) {
				if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password)) {
					throw new InvalidOperationException("Wrong user name [" + userName + "] or password [" +
					                                    Util.StrongMask(password) + "]. Both should not be empty");
				}

				// Without a requested protocol the client is recorded as ClientProtocol.Max, which
				// is not compared with CurrentClientProtocol. A requested value must parse and
				// must not exceed CurrentClientProtocol, or the call fails with ExpectationFailed.
				var protocol = ClientProtocol.Max;
				if (!string.IsNullOrEmpty(clientProtocol)) {
					if (!EnumUtils.TryParseAndCheck(clientProtocol, out protocol) || protocol > CommonConstants.CurrentClientProtocol) {
						throw new ApiException($"Wrong client protocol version [{clientProtocol}]. Highest supported version is [{CommonConstants.CurrentClientProtocol}].", HttpStatusCode.ExpectationFailed);
					}
				}

				// Any exception while reading settings or checking credentials is logged and then
				// treated as invalid credentials. The caller always gets the same masked "Wrong
				// user name" error.
				var isValidApiCredentials = false;
				try {
					var posSettings = session.GetSingleton<PosSettings>();
					isValidApiCredentials = IsValidApiCredentials(userName, password, posSettings, session);
				}
				catch (Exception e) {
					var msg = "Wrong user name [" + userName + "] or password [" + Util.StrongMask(password) + "].";
					Log.Error(msg, e);
				}

				if (!isValidApiCredentials) {
					throw new InvalidOperationException("Wrong user name [" + userName + "] or password [" +
					                                    Util.StrongMask(password) + "].");
				}

				// The client type must be parsed before the terminal id, because CreateTerminalId
				// branches on it. For BraratroOffice it also replaces the thread's user agent, and
				// UpdatePosClientInfo then stores that replacement.
				var type = GetPosClientType(clientType);
				terminalId = CreateTerminalId(terminalId, type, userName);
				UpdatePosClientInfo(session, terminalId, protocol, type, machineName, rmsVersion);

				// The token data carries the user name and the derived terminal id and expires
				// after one hour. Only the encrypted form is returned.
				var tokenData = BaseAccessTokenService.GetAccessTokenData(userName, TimeSpan.FromHours(1), terminalId);
				return apiAccessTokenService.Encrypt(tokenData);
			}
		}

		/// <summary>
		/// Matches the last order with the given number. Its SumAfterAllDiscounts must equal the
		/// request sum exactly: a request for 100.00 against an order at 99.50 throws. The refund
		/// request gets the stored order id and a fresh Guid.
		/// </summary>
		private RefundRequest GetExternalRefundRequestInternal(CallContext callContext, RefundExternalRequest request) {
			var order = Repositories.Order.TryGetLastByNumber(request.OrderNumber);
			if (order == null) {
				throw new JalneLioException($"Order with number {request.OrderNumber} not found.", Resources.RefundOperationFailed);
			}
			if (order.SumAfterAllDiscounts != request.OrderSum) {
				throw new JalneLioException($"Order with number {request.OrderNumber} has different sum. Request sum: {request.OrderSum}, order sum: {order.SumAfterAllDiscounts}", Resources.RefundOperationFailed);
			}
			return new RefundRequest(order.Id, Guid.NewGuid());
		}
		
		/// <summary>
		/// The POS settings login is compared in plain text first. Only if it fails is the API
		/// client list searched. Only the first client with that user name is considered, and it
		/// matches when its stored hash equals PasswordHelper's hash of the password.
		/// </summary>
		private static bool IsValidApiCredentials(string userName, string password, PosSettings posSettings, ISession session) {
			if (userName == posSettings.Login && password == posSettings.Password) {
				return true;
			}

			var client = Repositories.ApiClient.GetAll(session).FirstOrDefault(ac => ac.UserName == userName);
			if (client == null) {
				return false;
			}
			return client.PasswordHash == PasswordHelper.GetPasswordHash(password);
		}

		/// <summary>
		/// For the BraratroOffice type, the terminal id is decoded from base64 and used as the user
		/// agent, and the stored id is the hash of the raw string. Other clients without an id get
		/// one built from the client address, or the user name, plus the hash of the user agent.
		/// </summary>
		private static string CreateTerminalId(string terminalId, PosClientType type, string userName) {
			// The user agent is read before the BraratroOffice branch overwrites it, so the
			// warning below reports what the client actually sent.
			var clientUserAgent = ThreadLocalCollection.GetValueOrDefault(ThreadLocalCollection.ClientUserAgentPropertyName);
			if (type == PosClientType.BraratroOffice) {
				if (terminalId == null) {
					throw new ApiException("Unrecognized or empty braratroOffice terminalId.", HttpStatusCode.ExpectationFailed);
				}

				// The id arrives URL-escaped, so it is unescaped before base64 decoding. The
				// decoded text becomes the thread's user agent for the rest of the request.
				var terminal = Uri.UnescapeDataString(terminalId).FromBase64();
				ThreadLocalCollection.SetValue(ThreadLocalCollection.ClientUserAgentPropertyName, terminal);

				if (clientUserAgent != null) {
					Log.Warn("BraratroOffice terminal sent non-empty UserAgent value: " + clientUserAgent + ", terminal: " + terminal + ".");
				}
				terminalId = terminalId.GetHashCode().ToString();
			}

			else if (string.IsNullOrWhiteSpace(terminalId)) {
				var address = ThreadLocalCollection.GetValueOrDefault(ThreadLocalCollection.ClientAddressPropertyName) ?? userName;
				// With no address the user name is used. With no user agent the null hash adds
				// nothing, and Trim removes the trailing space. For user "cashier" with no address
				// or agent, the id is "cashier".
				terminalId = (address + ' ' + clientUserAgent?.GetHashCode()).Trim();
			}
			return terminalId;
		}

		private static void UpdatePosClientInfo(ISession session, string terminalId, ClientProtocol protocol, PosClientType clientType, string machineName, string rmsVersion) {
			// A client is keyed by terminal id, and the address falls back to the terminal id
			// itself. A new terminal is inserted. A known one first has its field differences
			// logged, then is updated in place.
			var clientInfo = Repositories.PosClientInfo.TryGetByTerminal(session, terminalId);
			var address = ThreadLocalCollection.GetValueOrDefault(ThreadLocalCollection.ClientAddressPropertyName) ?? terminalId;
			var userAgent = ThreadLocalCollection.GetValueOrDefault(ThreadLocalCollection.ClientUserAgentPropertyName);
			if (clientInfo == null) {
				clientInfo = new PosClientInfo(terminalId, protocol, clientType, machineName, rmsVersion, address, userAgent);
				Repositories.PosClientInfo.Add(session, clientInfo);
			}
			else {
				LogClientInfoChanges(clientInfo, protocol, clientType, machineName, rmsVersion, address, userAgent);
				clientInfo.Update(protocol, clientType, machineName, rmsVersion, address, userAgent);
				Repositories.PosClientInfo.Update(session, clientInfo);
			}
		}

		/// <summary>
		/// A null or empty clientType leaves the result Unknown. Otherwise the result is whatever
		/// TryParseAndCheck writes out, and a warning is logged when parsing fails.
		/// </summary>
		private static PosClientType GetPosClientType(string clientType) {
			var result = PosClientType.Unknown;
			if (!string.IsNullOrEmpty(clientType) && !EnumUtils.TryParseAndCheck(clientType, out result)) {
				Log.Warn("Wrong client type (" + clientType + ") specified in request.");
			}
			return result;
		}

		/// <summary>
		/// Compares each stored field with the incoming value, with the user agent compared against
		/// Details. Enums are logged as integers. One warning is written only when at least one
		/// field differs.
		/// </summary>
		private static void LogClientInfoChanges(PosClientInfo clientInfo, ClientProtocol clientProtocol, PosClientType clientType, string machineName, string rmsVersion, string address, string details) {
			var sb = new StringBuilder();
			if (clientInfo.ClientProtocol != clientProtocol) {
				sb.AppendLine($"Client protocol changed from {(int)clientInfo.ClientProtocol} to {(int)clientProtocol}.");
			}
			if (clientInfo.PosClientType != clientType) {
				sb.AppendLine($"Client type changed from {(int)clientInfo.PosClientType} to {(int)clientType}.");
			}
			if (clientInfo.MachineName != machineName) {
				sb.AppendLine("Machine name changed from " + clientInfo.MachineName + " to " + machineName + ".");
			}
			if (clientInfo.RmsVersion != rmsVersion) {
				sb.AppendLine("RMS version changed from " + clientInfo.RmsVersion + " to " + rmsVersion + ".");
			}
			if (clientInfo.Address != address) {
				sb.AppendLine("Address changed from " + clientInfo.Address + " to " + address + ".");
			}
			if (clientInfo.Details != details) {
				sb.AppendLine("Details changed from " + clientInfo.Details + " to " + details + ".");
			}
			if (sb.Length > 0) {
				Log.Warn($"POS client info changed for terminalId {clientInfo.TerminalId}:{Environment.NewLine}{sb}");
			}
		}

		/// <summary>
		/// Commits an order's loyalty outcome. It rejects orders that already have a close
		/// transaction, saves the latest order state, commits the loyalty result, settles the
		/// coupon, verifies the certificate, and finally records a CloseOrderTransaction.
		/// </summary>
		internal CloseResult CloseInternal(CallContext ctx, CloseRequest request) {
			if (ctx == null) {
				throw new ArgumentNullException(nameof(ctx));
			}
			if (request == null) {
				throw new ArgumentNullException(nameof(request));
			}
			Log.DebugFormat("Close for order {0} ({1}){2}", request.Order.Number, request.Order.Id, TerminalIdForLog);
			if (Repositories.Transaction.IsOrderClosed(ctx.Session, request.Order.Id)) {
				throw new InvalidOperationException(
					$"There is an attempt to process Close operation on order {request.Order.Id} which is already processed.");
			}

			// forCheckin is true and cheques are never generated. The preview discount mode set
			// here is replaced inside CreateOrUpdateOrder, because ignoreDiscounts is false and
			// DiscountsModeHelper chooses the mode.
			var loyaltyEngineContextBuilder = new LoyaltyEngineContextBuilder(ctx.Session, offlineStatusChecker, ChequeGenerationMode.Never,
				Array.Empty<Guid>(), DiscountsMode.PreviewDiscountsWithoutIntegration, new HashSet<Guid>(), loyaltyEnginePrintService, posMonitoringService, isLoyaltyTraceEnabled,
				forCheckin: true);
			// The needUpdateOrder flag is discarded because the order is updated unconditionally
			// on the next line.
			var posOrder = CreateOrUpdateOrder(loyaltyEngineContextBuilder, ctx.Session, request.Order, request.Delivery, null, false, Quarimex.Pos.Contracts.Data.DiscountsMode.Apply, out _);

			Repositories.Order.Update(posOrder);
			// The order's stored manual conditions are copied into the builder before Get, so the
			// committed result uses the persisted activations and not the empty set passed to the
			// constructor.
			CollectionHelper.Set(loyaltyEngineContextBuilder.ActivatedManualConditions, posOrder.ActivatedManualConditions);

			var engineContext = loyaltyEngineContextBuilder.Get();
			var loyaltyResult = loyaltyService.CommitLoyaltyResult(ctx, posOrder, engineContext);
			// Runs after the commit, because whether the bound coupon stays bound depends on the
			// coupons the engine reports as activated.
			CouponActivation(ctx.Session, posOrder, loyaltyResult.ActivatedCoupons);

			CheckCertificateConditions(ctx.Session, posOrder);

			var guest = posOrder.GuestId.HasValue ? Repositories.Guest.GetById(ctx.Session, posOrder.GuestId.Value) : null;
			Repositories.Transaction.Add(ctx.Session, new CloseOrderTransaction(posOrder, guest, SystemTime.NowOffset));
			// The combo categories are computed before the DTO conversion runs, so operations with
			// deleted categories already have their category cleared.
			return new CloseResult {
				LoyaltyResult = loyaltyResult.ToDtoNullSafe(GetUsedComboCategories(ctx.Session, loyaltyResult)),
				ChequeFooter = string.Empty
			};
		}

		/// <summary>
		/// Does nothing for orders without a coupon. If the engine did not activate the bound
		/// coupon, matched by number and series, the binding is dropped. Otherwise an activation
		/// transaction is recorded. Only non-reusable coupons are stamped WhenActivated, which
		/// makes CreateOrUpdateCouponBindings reject them on other orders.
		/// </summary>
		private static void CouponActivation(ISession session, PosOrder order, IEnumerable<EngineCoupon> activatedCoupons) {
			if (order.CouponId == null) {
				return;
			}

			var coupon = Repositories.Coupon.GetById(session, order.CouponId.Value);
			if (!activatedCoupons.Any(activatedCoupon => activatedCoupon.Number == coupon.Number && activatedCoupon.SeriesId == coupon.Series.Id)) {
				order.CouponId = null;
				Repositories.Order.Update(order);
				return;
			}

			var guest = order.GuestId == null ? null : Repositories.Guest.GetById(session, order.GuestId.Value);
			var transaction = new CouponActivationTransaction(coupon, order.Id, guest, DateTime.Now);
			Repositories.Transaction.Add(session, transaction);

			if (!coupon.Reusable) {
				coupon.WhenActivated = DateTime.Now;
			}

			Repositories.Coupon.Update(session, coupon);
		}

		/// <summary>
		/// Records a deactivation transaction and clears WhenActivated for reusable and single-use
		/// coupons alike, so the coupon can be bound again.
		/// </summary>
		private static void CouponDeactivation(ISession session, PosOrder order) {
			if (order.CouponId == null) {
				return;
			}

			var coupon = Repositories.Coupon.GetById(session, order.CouponId.Value);
			var guest = order.GuestId == null ? null : Repositories.Guest.GetById(session, order.GuestId.Value);
			var transaction = new CouponDeactivationTransaction(coupon, order.Id, guest, DateTime.Now);
			Repositories.Transaction.Add(session, transaction);
			coupon.WhenActivated = null;
			Repositories.Coupon.Update(session, coupon);
		}

		/// <summary>
		/// Sums the order's certificate wallet payments and negates the total before the balance
		/// check. A total of -300 becomes a required 300 that the balance must cover.
		/// </summary>
		private static void CheckCertificateConditions(ISession session, PosOrder order) {
			if (order.CertificateId == null) {
				return;
			}
			var certificate = Repositories.Certificate.GetById(session, order.CertificateId.Value);
			var sumToPay = Repositories.Transaction.GetPayFromWalletTransactionsSumOrCount(session, order.Id, ProgramType.Certificate, null, true, out _);
			var guest = order.GuestId == null ? null : Repositories.Guest.GetById(session, order.GuestId.Value);
			CheckCertificateCanBeUsed(certificate, guest, -sumToPay);
		}

		/// <summary>
		/// The state checks run only when CanBeUsed is false, and the first matching reason decides
		/// the message. If none of the listed reasons applies, no state error is raised. A null
		/// certificate produces the not-found error with whatever number was passed, possibly none.
		/// </summary>
		private static void CheckCertificateCanBeUsed(Certificate certificate, Guest guest = null, decimal? paymentSum = null, string number = null, bool hasNotSentSum = false) {
			if (certificate == null) {
				throw new JalneLioException("Certificate with number " + number + " not found.", Resources.CertificateNotFound);
			}

			if (!certificate.CanBeUsed) {
				if (certificate.IsDeleted) {
					throw new JalneLioException($"Certificate {certificate} is deleted.", Resources.CertificateIsDeleted);
				}
				if (certificate.IsBlocked) {
					throw new JalneLioException($"Certificate {certificate} was blocked on {certificate.BlockDate:dd.MM.yyyy} with the reason '{certificate.BlockReason}'.",
						string.Format(Resources.CertificateIsBlockedWithReason, certificate.Number, certificate.BlockDate, certificate.BlockReason));
				}
				if (certificate.IsExpired) {
					throw new JalneLioException($"Certificate {certificate} is expired.", Resources.CertificateIsExpired);
				}
				if (!certificate.IsActivated) {
					throw new JalneLioException($"Certificate {certificate} is not activated.", Resources.CertificateIsNotActivated);
				}
				if (certificate.Balance <= 0) {
					throw new JalneLioException($"Certificate {certificate} balance is empty.", Resources.CertificateBalanceIsEmpty);
				}
			}

			if (guest != null) {
				// A certificate bound to guest A rejects guest B. A certificate with a main-server
				// guest but no local guest id rejects every guest.
				if ((certificate.GuestId.HasValue && !certificate.GuestId.Equals(guest.Id)) || (certificate.MainServerGuestId.HasValue && !certificate.GuestId.HasValue)) {
					throw new JalneLioException($"Guest {guest} can't use certificate {certificate}. It is binded to another guest ({certificate.GuestIdForLog}).", string.Format(Resources.CertificateBelongsToGuestDiffferentFromOrder, certificate.Number));
				}
			}

			if (paymentSum.HasValue) {
				if (certificate.Balance < paymentSum) {
					throw new JalneLioException($"Certificate {certificate} balance is less then required payments sum: {paymentSum}.", Resources.NotEnoughMoneyOnCertificateBalance);
				}
			}

			// A personalized certificate is refused when the caller reports unsent certificate
			// transactions, as BindCertificateInternal does.
			if (certificate.CertificateType == CertificateType.Personalized && hasNotSentSum) {
				throw new JalneLioException($"Certificate {certificate} already used.", Resources.CertificateIsAlreadyUsed);
			}
		}

		private void CancelPayInternal(CallContext ctx, CancelPayRequest request) {
			if (ctx == null) {
				throw new ArgumentNullException(nameof(ctx));
			}
			if (request == null) {
				throw new ArgumentNullException(nameof(request));
			}
			var order = Repositories.Order.GetById(request.OrderId);
			// The order comes from the repository's own lookup, while the cancellation runs on the
			// context session.
			CancelPayImpl(ctx.Session, order, request.TransactionId);
		}

		private void CancelPayImpl(ISession session, PosOrder order, Guid transactionId) {
			if (session == null) {
				throw new ArgumentNullException(nameof(session));
			}
			if (order == null) {
				throw new ArgumentNullException(nameof(order));
			}
			Log.DebugFormat("Cancel pay for order {0}{1}", order.Id, TerminalIdForLog);
			// Orders with neither guest nor certificate have no balance payments to cancel. This
			// is logged as an error but the call still succeeds.
			if (!order.GuestId.HasValue && !order.CertificateId.HasValue) {
				Log.ErrorFormat("Order {0} is not binded to user. Nothing to cancel.", order.Id);
			} else {
				loyaltyService.CancelPayment(session, order, transactionId);
			}
		}

		private RefundResult RefundInternal(CallContext ctx, RefundRequest request) {
			if (ctx == null) {
				throw new ArgumentNullException(nameof(ctx));
			}
			if (request == null) {
				throw new ArgumentNullException(nameof(request));
			}
			Log.DebugFormat("Refund for order {0}{1}", request.OrderId, TerminalIdForLog);
			RefundImpl(ctx.Session, request);
			// The result carries an empty string whether the refund was processed or skipped.
			return new RefundResult("");
		}

		private void RefundImpl(ISession session, RefundRequest request) {
			if (session == null) {
				throw new ArgumentNullException(nameof(session));
			}
			if (request == null) {
				throw new ArgumentNullException(nameof(request));
			}
			var orderId = request.OrderId;
			var order = Repositories.Order.GetById(orderId);
			// Skips only when guest, certificate and coupon are all absent. Any one of them is
			// enough to abort the loyalty result.
			if (!order.GuestId.HasValue) {
				if (!order.CertificateId.HasValue) {
					if (!order.CouponId.HasValue) {
						Log.Info($"Refund is called for anonymous order: {request}. Skipping refund.");
						return;
					}
				}
			}

			Log.DebugFormat("Aborting loyalty result for order {0}.", orderId);
			// The loyalty result is aborted before the coupon is deactivated. Both run on the same
			// session.
			loyaltyService.AbortLoyaltyResult(session, order);

			CouponDeactivation(session, order);
			
			Log.DebugFormat("Refund for order {0} is successfull.", orderId);
		}

		private void ResetInternal(CallContext ctx, ResetRequest request) {
			if (ctx == null) {
				throw new ArgumentNullException(nameof(ctx));
			}
			if (request == null) {
				throw new ArgumentNullException(nameof(request));
			}
			Log.DebugFormat("Reset for order {0}{1}", request.OrderId, TerminalIdForLog);
			// Reset and Abort share ResetImpl and differ only in the transaction type recorded and
			// the closed-order rule.
			ResetImpl<ResetOrderTransaction>(ctx, request.OrderId, ResetMode.Reset);
		}

		private void AbortInternal(CallContext ctx, AbortRequest request) {
			if (ctx == null) {
				throw new ArgumentNullException(nameof(ctx));
			}
			if (request == null) {
				throw new ArgumentNullException(nameof(request));
			}
			Log.DebugFormat("Abort for order {0}{1}", request.OrderId, TerminalIdForLog);
			ResetImpl<AbortOrderTransaction>(ctx, request.OrderId, ResetMode.Abort);
		}

		/// <summary>
		/// Unknown orders are ignored. The coupon binding is cleared first, even for orders without
		/// a guest or certificate. Reset refuses closed orders, and both modes refuse orders that
		/// already have an abort transaction. An order without a close transaction only has its
		/// unconfirmed transactions cleared.
		/// </summary>
		private void ResetImpl<T>(CallContext ctx, Guid orderId, ResetMode mode) where T : Transaction, new() {
			if (ctx == null) {
				throw new ArgumentNullException(nameof(ctx));
			}
			var order = Repositories.Order.TryGetById(orderId);
			if (order == null) {
				Log.InfoFormat("Order ({0}) not found.", orderId);
				return;
			}
			// Runs before the guest and certificate check, so even anonymous orders lose their
			// coupon binding.
			CancelCoupon(order);

			if (order.GuestId == null && order.CertificateId == null) {
				Log.WarnFormat("Order {0} is not binded to guest or certificate.", orderId);
				return;
			}

			if (mode != ResetMode.Abort) {
				if (Repositories.Transaction.CheckIfExistsByOrderId<CloseOrderTransaction>(ctx.Session, orderId)) {
					Log.WarnFormat("Incorrect use of {0}. Order {1} is closed.", mode, orderId);
					return;
				}
			}

			if (Repositories.Transaction.CheckIfExistsByOrderId<AbortOrderTransaction>(ctx.Session, orderId)) {
				Log.WarnFormat("Incorrect use of {0}. Order {1} is aborted.", mode, orderId);
				return;
			}
			if (!Repositories.Transaction.CheckIfExistsByOrderId<CloseOrderTransaction>(ctx.Session, orderId)) {
				Log.Warn($"Order {orderId} was not closed. Resetting unconfirmed transactions.");
				Repositories.Transaction.ClearUnconfirmedTransactions(ctx.Session, orderId, true);
				return;
			}
			// A closed order reaching this point has its guest's unreset wallet refills reset,
			// then the referrer's refills from the same order, then the guest's counter changes
			// reversed.
			Log.DebugFormat("Resetting wallet refills for order {0}.", order.Id);
			Guest guest = null;
			if (order.GuestId != null) {
				guest = Repositories.Guest.GetById(ctx.Session, order.GuestId.Value);
				var total = CancelWalletRefills(ctx.Session, order, guest);
				if (total > 0) {
					Log.Debug($"Reset wallet refills for total {total} for order {order.Id}, for guest.");
				}
				if (guest.ReferrerId != null) {
					var referrer = Repositories.Guest.GetById(ctx.Session, guest.ReferrerId.Value);
					var referrerTotal = CancelWalletRefills(ctx.Session, order, referrer);
					if (referrerTotal > 0) {
						Log.Debug($"Reset wallet refills for total {referrerTotal} for order {order.Id}, for referrer {referrer.Id}.");
					}
				}
				CancelCounterChanges(ctx.Session, order, guest);
			}

			// The reversal record holds the time, order, guest (null for certificate-only orders)
			// and certificate.
			var transaction = new T {
				CreatedOn = SystemTime.NowOffset,
				OrderId = order.Id,
				Guest = guest,
				CertificateId = order.CertificateId,
			};
			// In Abort mode T must be AbortOrderTransaction. The record also stores the order's
			// SumAfterAllDiscounts as the aborted amount.
			if (mode == ResetMode.Abort) {
				var abortTransaction = transaction as AbortOrderTransaction;
				if (abortTransaction == null) {
					throw new InvalidOperationException($"Unexpected type '{transaction.GetType().Name}' for {nameof(AbortOrderTransaction)}.");
				}
				abortTransaction.Sum = order.SumAfterAllDiscounts;
				Repositories.Transaction.Add(ctx.Session, abortTransaction);
				return;
			}
			Repositories.Transaction.Add(ctx.Session, transaction);
		}

		/// <summary>
		/// Only the order's coupon binding is cleared. Unlike CouponDeactivation, it writes no
		/// transaction and leaves the coupon's WhenActivated untouched.
		/// </summary>
		private static void CancelCoupon(PosOrder order) {
			if (order.CouponId == null) {
				return;
			}
			order.CouponId = null;
			Repositories.Order.Update(order);
		}

		/// <summary>
		/// Resets every refill transaction from this order that is not yet reset for the guest and
		/// returns their total. Refills of 50 and 20 return 70, and no refills return 0.
		/// </summary>
		private static decimal CancelWalletRefills(ISession session, PosOrder order, Guest guest) {
			if (session == null) {
				throw new ArgumentNullException(nameof(session));
			}
			if (order == null) {
				throw new ArgumentNullException(nameof(order));
			}
			if (guest == null) {
				throw new ArgumentNullException(nameof(guest));
			}
			var refillTransactions = Repositories.Transaction.GetNotResetRefillWalletFromOrderTransactions(session, guest, order.Id);
			if (!refillTransactions.Any()) {
				return 0;
			}
			foreach (var x in refillTransactions) {
				Repositories.Transaction.ResetTransaction(session, x);
			}
			return refillTransactions.Sum(x => x.Sum);
		}

		/// <summary>
		/// Each counter change on the order is undone by processing the negated ValueDiff: a
		/// recorded +3 is applied as -3. The guest recorded on each transaction is used, so the
		/// guest parameter only serves the null check.
		/// </summary>
		private static void CancelCounterChanges(ISession session, PosOrder order, Guest guest) {
			if (session == null) {
				throw new ArgumentNullException(nameof(session));
			}
			if (order == null) {
				throw new ArgumentNullException(nameof(order));
			}
			if (guest == null) {
				throw new ArgumentNullException(nameof(guest));
			}
			var counterTransactions = Repositories.Transaction.GetAllByOrderId(session, order.Id).OfType<ChangeCounterValueTransaction>();
			if (!counterTransactions.Any()) {
				return;
			}
			var op = new OperationProcessor(session);
			foreach (var transaction in counterTransactions) {
				op.Process(new ChangeCounterValueOperation(transaction.Guest.Id, transaction.CounterMetricId, -transaction.ValueDiff, Guid.Empty), transaction.OrderId.Value);
			}
		}

		private decimal? GetComboProductPriceInternal(CallContext ctx, GetComboProductPriceRequest request) {
			if (ctx == null) {
				throw new ArgumentNullException(nameof(ctx));
			}
			if (request == null) {
				throw new ArgumentNullException(nameof(request));
			}
			// The group is looked up in the combo action's current settings. Request items are
			// converted to engine items before the candidate search.
			var comboGroup = GetComboGroup(ctx.Session, request.ComboSourceActionId, request.Group.ComboGroupId);
			var mostProfitableProductCandidate = ComboAction.GetMostProfitableProductCandidate(comboGroup, request.Group.OrderItemWithModifiers.Select(PosToEngineConverter.FromDto).ToArray());
			// Returns 0, not null, when no candidate fits the group.
			return mostProfitableProductCandidate?.PriceModificationAmount ?? 0;
		}

		private static ComboGroup GetComboGroup(ISession session, Guid comboSourceActionId, Guid comboGroupId) {
			// Single throws if the group id is absent from the current settings or appears twice.
			return GetComboAction(session, comboSourceActionId).Settings.CurrentSettings.Groups.Single(g => g.Id == comboGroupId);
		}

		private static ComboAction GetComboAction(ISession session, Guid comboSourceActionId) {
			if (session == null) {
				throw new ArgumentNullException(nameof(session));
			}
			var campaignAction = Repositories.MarketingCampaignAction.GetById(session, comboSourceActionId);
			if (campaignAction == null) {
				throw new InvalidOperationException($"Marketing campaing action {comboSourceActionId} not found.");
			}
			// The cast throws InvalidCastException when the campaign action is not a combo action.
			return (ComboAction) OrderActionConditionFactory.GetAction(campaignAction);
		}

		private decimal GetComboPriceInternal(CallContext ctx, GetComboPriceRequest request) {
			// Returns only the computed price. CheckAndGetComboPriceInternal returns the full
			// converted result of the same calculation.
			return CalculateComboPrice(ctx, request).Price;
		}

		private CalculateComboPriceResult CheckAndGetComboPriceInternal(CallContext ctx, GetComboPriceRequest request) {
			return LoyaltyResultConverter.ToDto(CalculateComboPrice(ctx, request));
		}

		/// <summary>
		/// Each request group becomes an entry keyed by group id, holding its converted items. Two
		/// groups with the same id make ToDictionary throw. The organization's minimum denomination
		/// is passed on to the engine's calculation.
		/// </summary>
		private EngineCalculateComboPriceResult CalculateComboPrice(CallContext ctx, GetComboPriceRequest request) {
			if (ctx == null)
				throw new ArgumentNullException(nameof(ctx));

			if (request == null)
				throw new ArgumentNullException(nameof(request));

			var minimumDenomination = ctx.OrganizationSettings.MinimumDenomination;
			var comboAction = GetComboAction(ctx.Session, request.ComboSourceActionId);
			var actionGroup = request.Groups.ToDictionary(cg => cg.ComboGroupId,
				cg => cg.OrderItemWithModifiers.Select(PosToEngineConverter.FromDto).ToArray());
			var calculateComboPriceResult = comboAction.CalculateComboPrice(actionGroup, minimumDenomination, true);
			return calculateComboPriceResult;
		}

		/// <summary>
		/// Collects the category of every combo-available operation and loads the non-deleted
		/// categories among them. Operations whose category is deleted or missing get Category set
		/// to null. Because this changes the LoyaltyResult in place, it must run before the result
		/// is converted.
		/// </summary>
		private ICollection<ComboCategory> GetUsedComboCategories(ISession session, LoyaltyResult loyaltyResult) {
			var comboAvailableOperations = loyaltyResult.DiscountMarketingCampaigns.SelectMany(p => p.Operations.OfType<ComboAvailableOperation>()).Where(op => op.Category != null).ToArray();
			var comboCategoryIds = comboAvailableOperations.Select(op => op.Category.Value).Distinct().ToArray();
			var comboCategories = Repositories.ComboCategory.GetAll(session).Where(c => !c.IsDeleted && comboCategoryIds.Contains(c.Id)).ToList();
			foreach (var op in comboAvailableOperations) {
				if (!comboCategories.Select(c => c.Id).Contains(op.Category.Value)) {
					op.Category = null;
					continue;
				}
			}
			return comboCategories;
		}

		private Quarimex.Pos.Domain.BO.Guests.AuthGuestResult AuthorizeGuest(CallContext ctx, AuthData authData) {
			// Guests are created when the checkin mode includes CreateIfNotFound. Synchronization
			// is requested unless the organization's sync mode is Disable.
			return GuestsHelper.AuthorizeGuest(ctx.Session, authData, ctx.OrganizationSettings.GuestsCheckinMode.HasFlag(GuestsCheckinMode.CreateIfNotFound),
				ctx.OrganizationSettings.PosSyncMode != QuarimexPosSyncMode.Disable, syncService);
		}

		/// <summary>
		/// Returns true when the order carries fixed evreRia discounts and its simplified hash
		/// matches the stored one, so the loyalty calculation is skipped. On the first sight of
		/// such an order the hash is saved and true is returned; if the hash has changed it is
		/// overwritten and false is returned, so discounts are recalculated.
		/// </summary>
		private static bool IgnoreDiscounts(ISession session, Quarimex.Pos.Contracts.Data.Order order, bool orderHasEvreRiaDiscounts)
		{
			// Orders without the fixed-discount flag, or with no items, always get false, and no
			// hash is stored for them.
			if (orderHasEvreRiaDiscounts && order.Items.Length > 0)
			{
				var existingHash = session.Get<OrderHash>(order.Id);
				var hashOfCurrentOrder = order.GetSimplifiedHashCode();

				if (existingHash == null)
				{
					session.Save(new OrderHash(order.Id, hashOfCurrentOrder));
					Log.Info($"Loyalty will not be calculated because order ({hashOfCurrentOrder}) has fixed evreRia discounts (created through biz.API).");
					return true;
				}
				
				if (hashOfCurrentOrder == existingHash.HashCode)
				{
					return true;
				}
				
				Log.Info($"Order has fixed evreRia discounts (created through biz.API) but changes are detected. Loyalty should be recalculated. Existing POS order: {existingHash.HashCode}, current order: {hashOfCurrentOrder}");

				// The changed hash is assigned to the entity loaded from this session and is saved
				// through NHibernate change tracking when the session flushes.
				existingHash.HashCode = hashOfCurrentOrder;
			}

			return false;
		}
		
		/// <summary>
		/// Setting the stored hash to int.MinValue makes the next IgnoreDiscounts call find a
		/// different hash, so discounts are recalculated once. That call then stores the new hash.
		/// </summary>
		private static void ResetHashCode(ISession session, Guid orderId)
		{
			var existingHash = session.Get<OrderHash>(orderId);
			if (existingHash != null)
			{
				Log.Info($"Order's hashcode has been reset. Old value: {existingHash.HashCode}, new value: {int.MinValue}");
				existingHash.HashCode = int.MinValue;
				session.Update(existingHash);
			}
		}

		/// <summary>
		/// Gives every item a new id, authorizes the guest, then runs the update twice. The first
		/// run's discounts, grouped by item id, set each item's SumAfterAllDiscounts, and the
		/// second run, with those sums, produces the returned result.
		/// </summary>
		private CheckinResult CheckinInternal(CallContext ctx, CheckinRequest request) {
			if (ctx == null) {
				throw new ArgumentNullException(nameof(ctx));
			}
			if (request == null) {
				throw new ArgumentNullException(nameof(request));
			}
			Log.DebugFormat("Checkin for order {0} ({1}), authData {2} (searchScope {3}), applicableMarketingCampaignIds {4}, {5}{6}",
				request.Order.Number, request.Order.Id, request.AuthData.Credential, request.AuthData.SearchScope, string.Join(" ", request.ApplicableMarketingCampaignIds), request.DiscountsMode, TerminalIdForLog);
			request.Order.Items.Foreach(i => i.Id = Guid.NewGuid());

			var authorizedGuest = AuthorizeGuest(ctx, request.AuthData);
			var updateOrderRequest = new UpdateOrderRequest(request.Order, request.Delivery, request.ApplicableMarketingCampaignIds,
				null, null, ChequeGenerationMode.Never, request.DiscountsMode, false, null);
			foreach (var pair in UpdateOrderInternal(ctx, updateOrderRequest, authorizedGuest).LoyaltyResult.ProgramResults.SelectMany(r => r.Discounts).GroupBy(i => i.OrderItemId)) {
				var item = request.Order.Items.Single(i => i.Id == pair.Key);
				// An item with Sum 500 and discounts of 50 and 30 gets 420. Single throws if a
				// discount refers to an item id not in the request.
				item.SumAfterAllDiscounts = item.Sum - pair.Sum(i => i.DiscountSum);
			}
			return UpdateOrderInternal(ctx, updateOrderRequest, authorizedGuest);
		}

		/// <summary>
		/// The order must already exist. The guest change is checked against payments and mobile
		/// rules before the order is rebound and saved. The referrer is loaded only so the guest
		/// DTO can include it.
		/// </summary>
		internal AuthorizeResult AuthorizeInternal(CallContext ctx, AuthorizeRequest request) {
			Log.Debug(
				$"Authorize for order {request.OrderId}, authData {request.AuthData.Credential} (searchScope {request.AuthData.SearchScope}){TerminalIdForLog}");
			var authorizedGuest = AuthorizeGuest(ctx, request.AuthData);
			var posOrder = Repositories.Order.TryGetById(request.OrderId);
			if (posOrder == null) {
				throw new BusinessProcessException($"Order with id {request.OrderId} not found", Resources.OrderNotFound);
			}
			AssertChangeGuest(ctx.Session, request.IsMobile, posOrder, authorizedGuest.Guest);
			posOrder.UpdateGuest(authorizedGuest);
			Repositories.Order.Update(posOrder);
			Log.Debug($"Authorize result for order {posOrder.Number} ({request.OrderId}): {authorizedGuest}");
			var referrer = authorizedGuest.Guest?.ReferrerId == null ? null : Repositories.Guest.GetById(ctx.Session, authorizedGuest.Guest.ReferrerId.Value);
			return new AuthorizeResult(authorizedGuest.Guest?.ToDto(referrer), authorizedGuest.CardTrack, authorizedGuest.CardNumber);
		}

		/// <summary>
		/// Orders with no guest are left as they are. Closed orders cannot lose their guest.
		/// Otherwise the guest, credential and auth type are cleared, the unconfirmed transactions
		/// are dropped, and the stored hash is reset so discounts are recalculated on the next
		/// update.
		/// </summary>
		private void UnbindGuestFromOrderInternal(CallContext ctx, UnbindGuestFromOrderRequest request) {
			Log.Debug($"Unbind guest from order {request.OrderId}{TerminalIdForLog}");
			var posOrder = Repositories.Order.GetById(request.OrderId);
			if (posOrder.GuestId == null)
			{
				Log.InfoFormat("Can not unbind guest from order {0}. Order does not contain guest", request.OrderId);
				return;
			}

			if (Repositories.Transaction.IsOrderClosed(ctx.Session, request.OrderId))
			{
				throw new InvalidOperationException("Can not unbind guest from closed order.");
			}

			posOrder.GuestId = null;
			posOrder.AuthCredential = null;
			posOrder.AuthType = AuthType.Default;
			Repositories.Order.Update(posOrder);
			Repositories.Transaction.ClearUnconfirmedTransactions(ctx.Session, request.OrderId, true);
			ResetHashCode(ctx.Session, request.OrderId);
		}

		internal CheckinResult UpdateOrderInternal(CallContext ctx, UpdateOrderRequest request) {
			if (ctx == null) {
				throw new ArgumentNullException(nameof(ctx));
			}
			if (request == null) {
				throw new ArgumentNullException(nameof(request));
			}
			Log.DebugFormat("Update for order {0} ({1}), coupons {2}, activated manual conditions {3}, {4}{5}",
				request.Order.Number, request.Order.Id, request.Coupons != null ? string.Join(", ", request.Coupons) : string.Empty, request.ManualConditionsActivationInfo != null ? string.Join(", ", request.ManualConditionsActivationInfo) : request.ActivatedManualConditions.AsString(), request.DiscountsMode, TerminalIdForLog);
			// Passing no authorized guest means the guest binding is not replaced during this
			// update.
			return UpdateOrderInternal(ctx, request, null);
		}

		/// <summary>
		/// IgnoreDiscounts is evaluated before CreateOrUpdateOrder runs, and its result can force
		/// IgnoreCurrentOrderDiscounts on the builder, replacing the ApplyAllDiscounts set here.
		/// Coupon and manual-condition changes are saved together, once, and only if something
		/// changed.
		/// </summary>
		private CheckinResult UpdateOrderInternal(CallContext ctx, UpdateOrderRequest request, Quarimex.Pos.Domain.BO.Guests.AuthGuestResult authorizedGuest) {
			var loyaltyEngineContextBuilder = new LoyaltyEngineContextBuilder(ctx.Session, offlineStatusChecker, request.ChequeGenerationMode, request.PaymentMarketingCampaigns, 
				DiscountsMode.ApplyAllDiscounts, CollectionHelper.ToHashSet(request.ActivatedManualConditions), loyaltyEnginePrintService, posMonitoringService, isLoyaltyTraceEnabled, forCheckin:false);
			var posOrder = CreateOrUpdateOrder(loyaltyEngineContextBuilder, ctx.Session, request.Order, request.Delivery, authorizedGuest, false, request.DiscountsMode, out var needSavePosOrder, IgnoreDiscounts(ctx.Session, request.Order, request.HasEvreRiaDiscounts));
			needSavePosOrder |= CreateOrUpdateCouponBindings(ctx.Session, posOrder, request.Coupons);
			// A flat list alone replaces the order's activated set. In every other case the
			// add/remove map is applied, a null map changing nothing, and the order's resulting
			// set is written back to the request and the builder.
			if (request.ManualConditionsActivationInfo == null && request.ActivatedManualConditions != null) {
				needSavePosOrder |= SetActivatedManualConditions(posOrder, request.ActivatedManualConditions);
			}
			else {
				needSavePosOrder |= CreateOrUpdateManualConditionsActivationInfo(posOrder, request.ManualConditionsActivationInfo);
				request.ActivatedManualConditions = posOrder.ActivatedManualConditions.ToArray();
				CollectionHelper.Set(loyaltyEngineContextBuilder.ActivatedManualConditions, request.ActivatedManualConditions);
			}
			if (needSavePosOrder) {
				Repositories.Order.Update(posOrder);
			}
			// Dynamic discount sums are keyed by manual condition id. A repeated id makes
			// ToDictionary throw.
			if (request.DynamicDiscounts != null && request.DynamicDiscounts.Any()) {
				loyaltyEngineContextBuilder.DynamicDiscounts = request.DynamicDiscounts.ToDictionary(el => el.ManualConditionId, el => el.Sum);
			}

			var loyaltyEngineContext = loyaltyEngineContextBuilder.Get();
			var loyaltyResult = loyaltyService.GetLoyaltyResult(loyaltyEngineContext);
			
			// In a preview mode, the engine's operations are recorded against the order as
			// unconfirmed. In other modes no processor is returned and this step is skipped.
			var discountOperationProcessor = GetDiscountOperationProcessor(ctx, loyaltyEngineContext);
			discountOperationProcessor?.ProcessOperations(posOrder, loyaltyResult.Operations, false);
			
			// The footer is null when cheques are never generated or the printable comment is
			// blank. Otherwise the comment XML is prefixed with a newline.
			var chequeFooter = request.ChequeGenerationMode == ChequeGenerationMode.Never || loyaltyResult.PrintableCommentXml.IsNullOrWhiteSpace() ? null :
				Environment.NewLine + loyaltyResult.PrintableCommentXml;
			var userData = loyaltyEngineContext.Guest?.ToDto();
			var applicableMarketingCampaignInfos = GetApplicableMarketingCampaignInfos(loyaltyResult);
			return new CheckinResult {
				UserData = userData,
				LoyaltyResult = LoyaltyResultConverter.ToDto(loyaltyResult, GetUsedComboCategories(ctx.Session, loyaltyResult)),
				ApplicableMarketingCampaignInfos = applicableMarketingCampaignInfos,
				ChequeFooter = chequeFooter,
			};
		}

		/// <summary>
		/// When auto-pick is disabled, returns an empty result marked as not fully picked.
		/// Otherwise it finds the combo actions whose conditions the stored order satisfies and
		/// picks combos over the items not yet in a combo. The picks and specifications are then
		/// split per program.
		/// </summary>
		private OptimalCombosResult PickOptimalCombosInternal(CallContext ctx, GetOptimalCombosRequest request)
		{
			if (!posSettingsManager.ComboAutoPickEnabled)
			{
				return new OptimalCombosResult(Array.Empty<OptimalProgramCombosResult>(), allCombosPicked: false);
			}
			
			var loyaltyEngineContextBuilder = new LoyaltyEngineContextBuilder(ctx.Session, offlineStatusChecker, request.ChequeGenerationMode,
				request.PaymentMarketingCampaigns, DiscountsMode.ApplyAllDiscounts, CollectionHelper.ToHashSet(request.ActivatedManualConditions),
				loyaltyEnginePrintService, posMonitoringService, isLoyaltyTraceEnabled, forCheckin: false) {
				Order = Repositories.Order.GetById(request.OrderId)
			};
			
			var engineContext = loyaltyEngineContextBuilder.Get();
			
			// get handled actions
			var checkedActionConditionsBindings = OrderLoyaltyEngine.CheckActionsConditionsBindings(engineContext).SatisfiedBindings.Values;

			// Bindings are grouped by campaign id. Each program then maps to the set of its combo
			// action ids, which later filters both the specifications and the picked combos.
			var checkedActionGroupByProgramId = checkedActionConditionsBindings.GroupBy(x => x.CampaignInfo.Id)
				.ToDictionary(x => x.Key);
			
			var actionsIdsByPrograms = checkedActionGroupByProgramId.ToDictionary(x => x.Key,
				x => x.Value.SelectMany(binding => binding.Actions.OfType<ComboAction>().Select(y => y.Id)).ToHashSet());
			
			//find combo campaigns
			var allCombos = checkedActionConditionsBindings.SelectMany(x => x.Actions).OfType<ComboAction>().ToList();

			// Items already in a combo are excluded. Grouping by SourceItem keeps each source item
			// once.
			var allProducts = engineContext.OrderItems
				.Where(x => x.ComboInformation == null)
				.GroupBy(x => x.SourceItem)
				.Select(x => x.Key)
				.ToList();
			
			var minimumDenomination = engineContext.Organization.MinimumDenomination;
			// The timeout is optional. TimeoutTicks of 20000000 gives 2 seconds, since a tick is
			// 100 nanoseconds.
			TimeSpan? timeout = request.TimeoutTicks == null ? null : TimeSpan.FromTicks(request.TimeoutTicks.Value);

			var comboPickResult = BestOrderCombosPicker.PickBestCombos(allCombos, allProducts, minimumDenomination, timeout);
			// A non-optimal pick, reached when the timeout runs out, is logged as JSON with the
			// candidate items, but the partial pick is still returned and flagged through
			// IsOptimal.
			if (!comboPickResult.IsOptimal)
			{
				var errorMessage = JsonConvert.SerializeObject(new
				{
					Error = "Could not pick optimal combos due to timeout.",
					ItemsAvailableForCombosPicking = allProducts
				});
				Log.Warn(errorMessage);
			}
			
			// return result
			var programCombos = checkedActionGroupByProgramId.Select(binding =>
			{
				return new OptimalProgramCombosResult
				{
					ProgramId = binding.Key,
					Combos = GetCampaignSpecifications(actionsIdsByPrograms[binding.Key], allCombos),
					OptimalCombosCombination = GetComboCombinations(actionsIdsByPrograms[binding.Key], comboPickResult.CombosPicked)
				};
			}).ToArray();

			return new OptimalCombosResult(programCombos, comboPickResult.IsOptimal);
		}

		private ComboSpecification[] GetCampaignSpecifications(HashSet<Guid> campaignActionsId, List<ComboAction> comboActions)
		{
			return comboActions
				.Where(x => campaignActionsId.Contains(x.Id))
				.Select(ConvertActionToSpecification)
				.ToArray();
		}
		
		private AvailableCombo[] GetComboCombinations(HashSet<Guid> campaignActionsId, List<AssembledCombo> assembledCombos)
		{
			return assembledCombos
				.Where(x => campaignActionsId.Contains(x.ActionId))
				.Select(ConvertAssembledToAvailable)
				.ToArray();
		}

		/// <summary>
		/// Maps each combo group key to the id of the order item placed in it.
		/// </summary>
		private static AvailableCombo ConvertAssembledToAvailable(AssembledCombo assembledCombo)
		{
			return new AvailableCombo
			{
				SpecificationId = assembledCombo.ActionId,
				OrderItemIds = assembledCombo.Groups.ToDictionary(x => x.Key, x => x.Value.Unit.Id as Guid?)
			};
		}

		private static ComboSpecification ConvertActionToSpecification(ComboAction comboAction)
		{
			return new ComboSpecification
			{
				CategoryId = comboAction.CategoryId,
				Groups = comboAction.ComboSettings.Groups.Select(LoyaltyResultConverter.ToDto).ToArray(),
				Name = comboAction.Name,
				PriceModification = comboAction.ComboSettings.PriceModificationQuantity,
				PriceModificationType = LoyaltyResultConverter.ToDto(comboAction.ComboSettings.PriceModificationType),
				SourceActionId = comboAction.Id,
			};
		}

		/// <summary>
		/// The plain preview flag is checked first, so it wins if both preview flags are set. It
		/// records unconfirmed discounts for the context's guest, while the clearing variant only
		/// needs the session.
		/// </summary>
		private static IDiscountOperationProcessor GetDiscountOperationProcessor(CallContext ctx, OrderRelatedLoyaltyEngineContext engineContext)
		{
			if (engineContext.DiscountsMode.HasFlag(DiscountsMode.PreviewDiscountsWithoutIntegration))
			{
				return new UnconfirmedDiscountOperationProcessor(ctx.Session, engineContext.Guest);
			}
			if (engineContext.DiscountsMode.HasFlag(DiscountsMode.PreviewDiscountsWithoutIntegrationAndClearUnconfirmed))
			{
				return new ClearUnconfirmedDiscountOperationProcessor(ctx.Session);
			}
			return null;
		}

		/// <summary>
		/// Computes payment options for a stored order with its current discounts ignored. With no
		/// campaigns requested, every active campaign is used. With a list, active campaigns whose
		/// HoldCampaignId is in that list are collected and saved on the order.
		/// </summary>
		internal CheckinResult GetPaymentsInternal(CallContext ctx, GetPaymentsRequest request) {
			if (ctx == null) {
				throw new ArgumentNullException(nameof(ctx));
			}
			if (request == null) {
				throw new ArgumentNullException(nameof(request));
			}
			var order = Repositories.Order.GetById(request.OrderId);
			Log.DebugFormat("GetPayments for order {0} ({1}), applicable campaigns {2}{3}",
				order.Number, request.OrderId, request.PaymentMarketingCampaigns.AsString(), TerminalIdForLog);
			List<MarketingCampaign> holdCampaigns = new List<MarketingCampaign>();
			Guid[] paymentMarketingCampaigns;
			if (request.PaymentMarketingCampaigns.IsNullOrEmpty()) {
				paymentMarketingCampaigns = Repositories.MarketingCampaign.GetAll(ctx.Session).Where(x => x.IsActive).Select(x => x.Id).ToArray();
			}
			else {
				paymentMarketingCampaigns = request.PaymentMarketingCampaigns;
				holdCampaigns = Repositories.MarketingCampaign.GetAll(ctx.Session).Where(mc =>
				{
					if (mc.IsActive)
					{
						if (mc.HoldCampaignId != null)
						{
							return paymentMarketingCampaigns.Contains(mc.HoldCampaignId.Value);
						}
					}
					return false;
				}).ToList();
			}
			var loyaltyEngineContextBuilder = new LoyaltyEngineContextBuilder(ctx.Session, offlineStatusChecker, ChequeGenerationMode.Never,
				paymentMarketingCampaigns, DiscountsMode.IgnoreCurrentOrderDiscounts, order.ActivatedManualConditions, loyaltyEnginePrintService, posMonitoringService, isLoyaltyTraceEnabled, forCheckin: false) { Order = order };
			var engineContext = loyaltyEngineContextBuilder.Get();
			var loyaltyResult = loyaltyService.GetLoyaltyResult(engineContext);
			var applicableMarketingCampaignInfos = GetApplicableMarketingCampaignInfos(loyaltyResult);
			if (holdCampaigns.Any()) {
				// Two hold campaigns are stored as "id1;id2". The order is written only when at
				// least one hold campaign applies.
				order.AppliedHoldMarketingCampaigns = string.Join(";", holdCampaigns.Select(c => c.Id));
				Repositories.Order.Update(order);
			}
			var userData = engineContext.Guest?.ToDto();

			return new CheckinResult {
				UserData = userData,
				LoyaltyResult = LoyaltyResultConverter.ToDto(loyaltyResult, GetUsedComboCategories(ctx.Session, loyaltyResult)),
				ApplicableMarketingCampaignInfos = applicableMarketingCampaignInfos
			};
		}

		/// <summary>
		/// A new order is converted from the DTO and added, and needUpdateOrder is false because
		/// Add already persists it. An existing order is checked for a permitted guest change, then
		/// updated from the DTO, and the caller must save it. In both cases the builder gets the
		/// resulting order.
		/// </summary>
		private static PosOrder CreateOrUpdateOrder(LoyaltyEngineContextBuilder builder, ISession session, [NotNull] Quarimex.Pos.Contracts.Data.Order orderDto, Quarimex.Pos.Contracts.Data.Deliveries.Delivery deliveryDto, [CanBeNull] Quarimex.Pos.Domain.BO.Guests.AuthGuestResult authGuestResult, 
			bool isMobile, Quarimex.Pos.Contracts.Data.DiscountsMode requestDiscountsMode, out bool needUpdateOrder, bool ignoreDiscounts = false) {
			if (session == null) {
				throw new ArgumentNullException(nameof(session));
			}
			if (orderDto == null) {
				throw new ArgumentNullException(nameof(orderDto));
			}
			Log.DebugFormat("Order contains: [{0}]. Delivery: [{1}]. Total sum: {2}, with discount: {3}", orderDto.Items.ToJson(), deliveryDto.ToJsonOrNull(), orderDto.Sum, orderDto.SumAfterDiscount);
			var deliveryBo = deliveryDto != null ? Quarimex.Pos.Converters.Deliveries.DeliveryConverter.ToBo(deliveryDto) : null;
			var existingOrder = Repositories.Order.TryGetById(orderDto.Id);
			if (existingOrder == null) {
				var posOrder = orderDto.ToBo(deliveryBo, authGuestResult);
				builder.Order = posOrder;
				needUpdateOrder = false;
				SetIgnoreDiscountsMode(builder, requestDiscountsMode, ignoreDiscounts, posOrder);
				return Repositories.Order.Add(posOrder);
			}

			// For an existing order the discounts mode is chosen before UpdateFromDto, so
			// DiscountsModeHelper sees the order as it was stored.
			SetIgnoreDiscountsMode(builder, requestDiscountsMode, ignoreDiscounts, existingOrder);
			AssertChangeGuest(session, isMobile, existingOrder, authGuestResult?.Guest);

			existingOrder.UpdateFromDto(orderDto, deliveryBo, authGuestResult, requestDiscountsMode);
			builder.Order = existingOrder;
			needUpdateOrder = true;
			return existingOrder;
		}

		private static void SetIgnoreDiscountsMode(LoyaltyEngineContextBuilder builder, Quarimex.Pos.Contracts.Data.DiscountsMode requestDiscountsMode, bool ignoreDiscounts, PosOrder existingOrder)
		{
			// A true ignoreDiscounts forces IgnoreCurrentOrderDiscounts no matter what the request
			// asked for.
			if (ignoreDiscounts)
			{
				builder.DiscountsMode = DiscountsMode.IgnoreCurrentOrderDiscounts;
				return;
			}
			
			DiscountsModeHelper.SetBuilderDiscountsMode(existingOrder, requestDiscountsMode, builder);
		}

		/// <summary>
		/// A null new guest, or the same guest, passes. Replacing a bound guest fails when that
		/// guest has any unreset balance-payment or hold-money transaction on the order. Mobile
		/// requests can never replace an already bound, different guest.
		/// </summary>
		private static void AssertChangeGuest(ISession session, bool isMobile, PosOrder existingOrder, Guest guest) {
			if (guest != null && existingOrder.GuestId != guest.Id) {
				if (existingOrder.GuestId != null) {
					var existingOrderGuest = Repositories.Guest.GetById(session, existingOrder.GuestId.Value);
					if (Repositories.Transaction.GetNotResetPayFromBalanceOrHoldMoneyTransactions(session, existingOrderGuest, null, existingOrder.Id).Any()) {
						throw new InvalidOperationException(
							$"Can't update order's guest binding for payed order {existingOrder.Id}.");
					}
				}
			}
			if (existingOrder.GuestId != null && guest != null && existingOrder.GuestId != guest.Id && isMobile) {
				throw new InvalidOperationException(
					$"Can't update order's guest binding using mobile application. Order {existingOrder.Id}, already binded guest {existingOrder.GuestId}, new guest {guest}.");
			}
		}

		/// <summary>
		/// Wallet operations come from the loyalty service. One Virtual entry with empty ids, an
		/// empty name, Order 0 and a default PaymentLimit is always appended, so the array has at
		/// least one element.
		/// </summary>
		private ApplicableMarketingCampaignInfo[] GetApplicableMarketingCampaignInfos(LoyaltyResult loyaltyResult) {
			var result = new List<ApplicableMarketingCampaignInfo>();
			result.AddRange(loyaltyService.GetWalletOperations(loyaltyResult, 1));
			result.Add(new ApplicableMarketingCampaignInfo {
				MarketingCampaignId = Guid.Empty,
				Order = 0,
				WalletId = Guid.Empty,
				ProgramName = string.Empty,
				ProgramType = Quarimex.Pos.Contracts.Data.ProgramType.Virtual,
				PaymentLimit = new PaymentLimit(),
				NeedVerifyGuest = false
			});
			return result.ToArray();
		}

		/// <summary>
		/// Returns whether the order's coupon binding changed. At most one coupon is accepted.
		/// Unknown and deleted coupons throw. An activated coupon is accepted silently when it is
		/// already this order's coupon, is skipped for closed orders, and otherwise throws.
		/// </summary>
		private static bool CreateOrUpdateCouponBindings(ISession session, PosOrder order, string[] coupons) {
			if (coupons == null || coupons.Length == 0) {
				return false;
			}
			if (coupons.Length > 1) {
				throw new InvalidOperationException("Only one coupon is supported");
			}
			var number = coupons[0];
			var coupon = Repositories.Coupon.TryGetByNumber(session, number);

			if (coupon == null) {
				throw new JalneLioException("Coupon is not found by number " + number, Resources.CouponNotFound, JalneLioFaultReason.CouponNotFound);
			}

			if (coupon.IsDeleted) {
				throw new JalneLioException("Coupon is deleted " + number, Resources.CouponIsDeleted, JalneLioFaultReason.CouponNotFound);
			}

			if (coupon.WhenActivated != null) {
				if (order.CouponId == coupon.Id) {
					return false;
				}
				
				if (Repositories.Transaction.IsOrderClosed(session, order.Id)) {
					Log.Info("Coupon activation was skipped for closed order");
					return false;
				}

				throw new JalneLioException("Coupon was activated " + number, Resources.CouponWasAlreadyActivated, JalneLioFaultReason.CouponWasUsed);
			}

			// Only non-reusable coupons are limited to one order, so a reusable coupon can be
			// bound to several orders at once.
			if (!coupon.Reusable && Repositories.Order.IsCouponUsedExceptOfSpecificOrder(coupon.Id, order.Id)) {
				throw new JalneLioException("Coupon is used in another order", Resources.CouponIsUsedInAnotherOrder, JalneLioFaultReason.CouponIsUsedInAnotherOrder);
			}

			if (order.CouponId == null || order.CouponId != coupon.Id) {
				order.CouponId = coupon.Id;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Validates the certificate twice. The first check, with the number, reports not-found and
		/// state errors. The second adds the order's guest and whether unsent certificate
		/// transactions exist. An active certificate wallet is required. The order is saved even
		/// when the binding is unchanged.
		/// </summary>
		private static void BindCertificateInternal(CallContext context, BindCertificateRequest request) {
			if (request.CertificateNumber.IsNullOrEmpty()) {
				throw new InvalidOperationException("CertificateNumber must be not empty.");
			}
			Log.Debug(
				$"Bind certificate for order {request.OrderId}, certificate {request.CertificateNumber}{TerminalIdForLog}");
			var order = Repositories.Order.GetById(request.OrderId);
			var certificate = Repositories.Certificate.TryGetByNumber(context.Session, request.CertificateNumber);
			CheckCertificateCanBeUsed(certificate, null, null, request.CertificateNumber);

			var certificateWallet = Repositories.Wallet.TryGetActiveByProgramType(context.Session, ProgramType.Certificate).FirstOrDefault();
			if (certificateWallet == null) {
				throw new JalneLioException("Certificate program or its wallet not found.", Resources.CertificateProgramNotFound);
			}

			Guest guest = null;
			if (order.GuestId != null) {
				guest = Repositories.Guest.GetById(context.Session, order.GuestId.Value);
			}
			
			var certNotSentSum = Repositories.Transaction.GetNotSentCertificateTransactionsSum(context.Session, certificate);
			CheckCertificateCanBeUsed(certificate, guest, null, null, certNotSentSum != 0);
			
			if (order.CertificateId != certificate.Id) {
				Log.Debug($"Change certificete binding in order {order.Id}. Old certificate: {order.CertificateId}, new certificate: {certificate}.");
				order.CertificateId = certificate.Id;
			}

			Repositories.Order.Update(order);
		}

		private static bool SetActivatedManualConditions(PosOrder order, Guid[] activatedManualConditions) {
			// Returns false when the sets already hold the same ids in any order, so no save is
			// needed.
			if (order.ActivatedManualConditions.SetEquals(activatedManualConditions)) {
				return false;
			}
			order.ActivatedManualConditions.Set(activatedManualConditions);
			return true;
		}

		/// <summary>
		/// A true value adds the condition and false removes it. The result is true if any add or
		/// remove changed the set: {A:true, B:false} applied to {B} gives {A} and returns true.
		/// </summary>
		private static bool CreateOrUpdateManualConditionsActivationInfo(PosOrder order, IDictionary<Guid, bool> manualConditionsActivationInfo) {
			if (manualConditionsActivationInfo == null) {
				return false;
			}
			bool needSavePosOrder = false;
			foreach (var info in manualConditionsActivationInfo) {
				if (info.Value) {
					needSavePosOrder |= order.ActivatedManualConditions.Add(info.Key);
				}
				else {
					needSavePosOrder |= order.ActivatedManualConditions.Remove(info.Key);
				}
			}
			return needSavePosOrder;
		}
		
		private void PostFrontMonitoringDataRequestInternal(CallContext callContext, PostFrontMonitoringDataRequest request) {
			// Only forwards the reported availability events to the monitoring service. The call
			// context is not used.
			posMonitoringService.LogPosAvailabilityChanged(request.PosAvailabilityChangedEvents);
		}

		internal bool PayInternal(CallContext ctx, PayRequest request) {
			if (ctx == null) {
				throw new ArgumentNullException(nameof(ctx));
			}
			if (request == null) {
				throw new ArgumentNullException(nameof(request));
			}
			Log.DebugFormat("Pay for order {0}{1}, payments {2}.", request.OrderId, TerminalIdForLog, string.Join(",", request.Payments.Select(p => p.ToString())));
			
			// Checked before the order is loaded, so a closed order is refused even if its record
			// cannot be read.
			if (Repositories.Transaction.IsOrderClosed(ctx.Session, request.OrderId)) {
				throw new InvalidOperationException(
					$"There is an attempt to process Pay operation on order {request.OrderId} which is already processed.");
			}

			var posOrder = Repositories.Order.GetById(request.OrderId);
			// Orders without a guest or certificate have no balance to pay from and succeed
			// without any change.
			if (posOrder.GuestId != null || posOrder.CertificateId != null) {
				loyaltyService.PayFromBalances(ctx.Session, request, posOrder, offlineStatusChecker, posMonitoringService);
			}
			
			return true;
		}

		/// <summary>
		/// Selects which transaction ResetImpl records. Abort also applies to closed orders, while
		/// Reset skips them.
		/// </summary>
		private enum ResetMode {
			Abort,
			Reset
		}
	}
}
