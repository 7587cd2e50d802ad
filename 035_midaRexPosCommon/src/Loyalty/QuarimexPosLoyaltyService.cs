/*
 * Runs the loyalty engine for a POS order and applies what it returns: paying from wallet
 * balances, committing engine operations, listing per-wallet payment and refill options, and
 * undoing payments and category changes. PayFromBalances builds an engine context from the wallets
 * named in the pay request, gets the engine result, writes the payments through PaymentHelper and
 * queues SMS and push transactions. CommitLoyaltyResult runs the engine and hands its operations
 * to processors in a fixed order by type, with discounts last. CancelPayment and
 * AbortLoyaltyResult reset transactions tied to the order. Resetting a hold transaction clears the
 * order's applied hold campaigns, which PayFromBalances reads. All data access goes through the
 * NHibernate session the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Converters;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Transaction;
using evreRia.LoyaltyProgramEngine.Orders;
using midaRex.Pos.Synchronization.Services;
using jalneLio.Common;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.EngineBase.Binding;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Placeholders;
using LoyaltyProgramEngine.WalletOperations;
using NHibernate;

namespace midaRex.Pos.Common.Loyalty
{
    /// <summary>
    /// Holds no per-order state; only the print service and trace flag set at construction are
    /// shared across calls.
    /// </summary>
    public class QuarimexPosLoyaltyService
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(QuarimexPosLoyaltyService));

        /// <summary>
        /// Passed into every engine context that PayFromBalances builds, and also used directly to
        /// render the SMS and push texts for pay-from-balance notifications.
        /// </summary>
        private readonly ILoyaltyEnginePrintService loyaltyEnginePrintService;
        /// <summary>
        /// Passed to LoyaltyEngineContextBuilder.
        /// </summary>
        private readonly bool isLoyaltyTraceEnabled;

        public QuarimexPosLoyaltyService(ILoyaltyEnginePrintService loyaltyEnginePrintService, bool isLoyaltyTraceEnabled)
        {
            this.loyaltyEnginePrintService = loyaltyEnginePrintService;
            this.isLoyaltyTraceEnabled = isLoyaltyTraceEnabled;
        }

        #region Apply

        /// <summary>
        /// A context with no bindings never reaches OrderLoyaltyEngine; it returns a freshly
        /// constructed LoyaltyResult instead. A null context throws here, so CommitLoyaltyResult
        /// inherits that check.
        /// </summary>
        public LoyaltyResult GetLoyaltyResult(OrderRelatedLoyaltyEngineContext engineContext)
        {
            if (engineContext == null) throw new ArgumentNullException("engineContext");
            if (!engineContext.Bindings.Any())
                return new LoyaltyResult();
            return OrderLoyaltyEngine.GetLoyaltyResult(engineContext);
        }

        /// <summary>
        /// Preconditions: the order is not null, has a guest or a certificate, and the request's
        /// Payments list is not null. Requested sums that total zero return before any database
        /// work.
        /// </summary>
        public void PayFromBalances(
            ISession session, 
            PayRequest request, 
            PosOrder order, 
            IOfflineStatusChecker offlineStatusChecker,            
            PosMonitoringService posMonitoringService)
        {
            if (order == null) throw new ArgumentNullException("order");

            if (!order.GuestId.HasValue)
            {
                if (!order.CertificateId.HasValue)
                {
                    throw new ArgumentException("Both guest and certificate can't be null at the same time.");
                }
            }

            if (request.Payments == null) throw new ArgumentNullException("Payments");

            // An empty Payments list also sums to 0M and returns here.
            if (request.Payments.Sum(wp => wp.Sum) == 0M)
            {
                Log.InfoFormat("RequestedPaySum equals zero.");
                return;
            }

            // These campaign ids become the campaign filter for the engine context, so the engine
            // only evaluates campaigns bound to the wallets being paid from.
            var marketingCampaignIds = Repositories.MarketingCampaignToWalletBinding.GetMarketingCampaignsByWalletIds(session, request.Payments.Select(p => p.WalletId).ToArray()).ToList();

            // AppliedHoldMarketingCampaigns is a ';'-separated list of GUIDs; Guid.Parse throws if
            // any entry is malformed.
            if (!string.IsNullOrEmpty(order.AppliedHoldMarketingCampaigns))
            {
                var appliedHoldCampaignIds = order.AppliedHoldMarketingCampaigns.Split(';').Select(Guid.Parse).ToList();
                // Each campaign that can hold money and whose hold is already applied to the order
                // is swapped for its HoldCampaignId. For example, [A, B] with a hold applied for
                // A, whose hold campaign is H, becomes [B, H]. Remove then Add moves the
                // replacement to the end.
                foreach (var c in Repositories.MarketingCampaign.GetByIds(session, marketingCampaignIds, false)
                                              .Where(x => x.CanHoldMoney
                                                          && appliedHoldCampaignIds.Contains(x.Id)))
                {
                    marketingCampaignIds.Remove(c.Id);
                    marketingCampaignIds.Add(c.HoldCampaignId.Value);
                }
            }

            // The Order is assigned in the initializer before Get() is called, so the built
            // context already carries the order.
            var context = new LoyaltyEngineContextBuilder(
                    session,
                    offlineStatusChecker,
                    ChequeGenerationMode.CloseAll,
                    marketingCampaignIds.ToArray(),
                    DiscountsMode.ApplyAll,                    
                    order.ActivatedManualConditions,
                    loyaltyEnginePrintService,
                    posMonitoringService,
                    isLoyaltyTraceEnabled,
                    false)
                {
                    Order = order
                }
                .Get();

            // Each of the three stages is timed separately. Its duration is logged at debug level
            // with the request's order id.
            var stopwatch = Stopwatch.StartNew();
            var loyaltyResult = GetLoyaltyResult(context);
            stopwatch.Stop();
            Log.Debug(string.Format("Pay for order {0} -> {1} took {2} ms.", request.OrderId, "GetLoyaltyResult", stopwatch.ElapsedMilliseconds));

            // The Payments sequence is materialized once before it is handed to PaymentHelper.
            var paymentFromBalances = loyaltyResult.Payments.ToList();

            stopwatch.Restart();
            PaymentHelper.PayFromBalances(session, request, order, paymentFromBalances);
            stopwatch.Stop();
            Log.Debug(string.Format("Pay for order {0} -> {1} took {2} ms.", request.OrderId, "PaymentHelper.PayFromBalances", stopwatch.ElapsedMilliseconds));

            stopwatch.Restart();
            // Only CanPayFromBalanceOperation entries are considered for notifications; other
            // operation types in the result are ignored here.
            ProcessPayFromBalanceNotifications(session, context, loyaltyResult.Operations.OfType<CanPayFromBalanceOperation>());
            stopwatch.Stop();
            Log.Debug(string.Format("Pay for order {0} -> {1} took {2} ms.", request.OrderId, "ProcessPayFromBalanceNotifications", stopwatch.ElapsedMilliseconds));
        }

        /// <summary>
        /// now is read once, so every notification transaction created in one call shares the same
        /// CreatedOn.
        /// </summary>
        private void ProcessPayFromBalanceNotifications(
            ISession session, OrderRelatedLoyaltyEngineContext engineContext, IEnumerable<CanPayFromBalanceOperation> operations)
        {
            if (engineContext == null) throw new ArgumentNullException("engineContext");
            var now = SystemTime.NowOffset;

            // An operation qualifies only if it has a custom SMS or push template and a wallet id.
            // The wallet id is needed because the guest is loaded through that wallet.
            foreach (var operation in
                operations
                    .Where(x => (IsSmsOperation(x) || IsPushOperation(x)) && x.UserWalletId.HasValue))
            {
                // Matching on HoldCampaignId covers operations from hold campaigns swapped in by
                // PayFromBalances. First throws if no binding matches either id.
                var actionConditionBinding = 
                    engineContext.Bindings.First(
                        x => 
                            x.CampaignInfo.Id == operation.MarketingCampaignId 
                            || (x.CampaignInfo.HoldCampaignId == operation.MarketingCampaignId));
                
                // The campaign's CanSendSms and CanSendPush decide which transactions are
                // attempted, independently of each other. One operation can therefore produce both
                // an SMS and a push transaction.
                if (actionConditionBinding.CampaignInfo.CanSendSms())
                {
                    CreateSendSmsTransaction(session, engineContext, operation, now);
                }

                if (actionConditionBinding.CampaignInfo.CanSendPush())
                {
                    CreateSendPushTransaction(session, engineContext, operation, now);
                }
            }
        }

        /// <summary>
        /// Runs the engine again rather than reusing an earlier result. It commits the operations
        /// through processors built on ctx.Session and returns the same result to the caller.
        /// </summary>
        public LoyaltyResult CommitLoyaltyResult(CallContext ctx, PosOrder order, OrderRelatedLoyaltyEngineContext engineContext)
        {
            var loyaltyResult = GetLoyaltyResult(engineContext);

            // Операции, требующие соблюдения порядка выполнения, обрабатываются последовательно.
            var processor = new OperationProcessor(ctx.Session);
            // The discount processor gets the context's guest.
            var discountProcessor = new CommitDiscountOperationProcessor(ctx.Session, engineContext.Guest);

            ProcessOperations(loyaltyResult, processor, discountProcessor, order); 

            return loyaltyResult;
        }

        /// <summary>
        /// Both the custom-SMS flag and a non-empty template are required; a flag without a
        /// template does not count.
        /// </summary>
        static bool IsSmsOperation(CanPayFromBalanceOperation op)
        {
            return op.SendCustomSms && !string.IsNullOrEmpty(op.SmsTemplate);
        }

        static bool IsPushOperation(CanPayFromBalanceOperation op)
        {
            return op.SendCustomPush && !string.IsNullOrEmpty(op.PushTemplate);
        }

        /// <summary>
        /// A PrintServiceNotImplementedException is logged, and the method returns so the remaining
        /// notifications still run. Any other exception from the print service propagates. An empty
        /// rendered text creates no transaction.
        /// </summary>
        private void CreateSendSmsTransaction(ISession session, OrderRelatedLoyaltyEngineContext engineContext, CanPayFromBalanceOperation operation, DateTimeOffset now)
        {
            string messageText;
            try
            {
                messageText = loyaltyEnginePrintService.GetPayFromBalanceSmsText(engineContext, operation);
            }
            catch (PrintServiceNotImplementedException e)
            {
                Log.Error("Failed to create sms transaction due to unimplemented Razor functionality.", e);
                return;
            }

            if (string.IsNullOrEmpty(messageText))
                return;

            // UserWalletId has a value here because the filter in
            // ProcessPayFromBalanceNotifications required it.
            var guest = Repositories.UserWallet.GetById(session, operation.UserWalletId.Value).Guest;

            // SmsDieTime reads the clock again rather than using now, so it can differ slightly
            // from CreatedOn.
            var transaction = new SendSmsTransactionUnconfirmed
            {
                CreatedOn = now,
                OrderId = engineContext.Order.Id,
                SmsText = messageText,
                MarketingCampaignId = operation.MarketingCampaignId,
                SmsDieTime = SystemTime.NowOffset,
                Guest = guest,
            };
            Repositories.Transaction.Add(session, transaction);
        }

        /// <summary>
        /// Mirrors CreateSendSmsTransaction with the same error and empty-text handling, adding the
        /// operation's PushEndpointId to the transaction.
        /// </summary>
        private void CreateSendPushTransaction(ISession session, OrderRelatedLoyaltyEngineContext engineContext, CanPayFromBalanceOperation operation, DateTimeOffset now)
        {
            string messageText;
            try
            {
                messageText = loyaltyEnginePrintService.GetPayFromBalancePushText(engineContext, operation);
            }
            catch (PrintServiceNotImplementedException e)
            {
                Log.Error("Failed to create push transaction due to unimplemented Razor functionality.", e);
                return;
            }

            if (string.IsNullOrEmpty(messageText))
                return;

            var guest = Repositories.UserWallet.GetById(session, operation.UserWalletId.Value).Guest;

            var transaction = new SendPushTransactionUnconfirmed()
            {
                CreatedOn = now,
                OrderId = engineContext.Order.Id,
                PushEndpointId = operation.PushEndpointId,
                PushText = messageText,
                MarketingCampaignId = operation.MarketingCampaignId,
                PushDieTime = SystemTime.NowOffset,
                Guest = guest,
            };
            Repositories.Transaction.Add(session, transaction);
        }

        /// <summary>
        /// The order is fixed: wallet refills, guest category changes, SMS, push, counter changes,
        /// then discounts over the full operation list. Every operation except discounts goes
        /// through processor.Process with the order id.
        /// </summary>
        private static void ProcessOperations(LoyaltyResult loyaltyResult, OperationProcessor processor,
            IDiscountOperationProcessor discountProcessor, PosOrder order)
        {
            var operations = loyaltyResult.Operations;

            // Операции, требующие соблюдения порядка выполнения, обрабатываются последовательно.
            foreach (var operation in operations.OfType<AddMoneyInWalletOperation>())
            {
                // Refill operations are skipped for orders without a guest, such as
                // certificate-only orders; the other operation types run regardless.
                if (order.GuestId.HasValue)
                {
                    Log.DebugFormat("Processing operation {0} for user: {1}.", typeof(AddMoneyInWalletOperation), operation.GuestId);
                    processor.Process(operation, order.Id);
                }
            }

            // Distinct drops category operations that compare equal, so the same category change
            // is not processed twice.
            foreach (var operation in operations.OfType<ChangeGuestCategoryOperation>().Distinct())
                processor.Process(operation, order.Id);
            
            foreach (var operation in operations.OfType<SendSmsOperation>())
                processor.Process(operation, order.Id);

            foreach (var operation in operations.OfType<SendPushOperation>())
                processor.Process(operation, order.Id);

            foreach (var operation in operations.OfType<ChangeCounterValueOperation>())
                processor.Process(operation, order.Id);

            discountProcessor.ProcessOperations(order, operations, true);
        }
        #endregion

        #region Get

        /// <summary>
        /// Produces one entry per balance operation, with Order numbered consecutively from
        /// initialCampaignOrder. For example, a start of 5 with three operations gives 5, 6 and 7.
        /// </summary>
        public IEnumerable<ApplicableMarketingCampaignInfo> GetWalletOperations(LoyaltyResult loyaltyResult, int initialCampaignOrder)
        {
            var list = new List<ApplicableMarketingCampaignInfo>();
            foreach (var balanceOperationInfo in loyaltyResult.BalanceOperations)
            {
                PaymentLimit paymentLimit = null;
                Refill refill = null;
                // A payment operation gets a PaymentLimit from 0 to the engine's limit sum. A
                // RefillWalletInfo gets a Refill of its sum. Any other kind gets neither.
                var paymentFromBalanceInfo = balanceOperationInfo as IPaymentFromBalanceInfo;
                if (paymentFromBalanceInfo != null)
                {
                    paymentLimit = new PaymentLimit { MinSum = 0, MaxSum = paymentFromBalanceInfo.PaymentLimit.Sum };
                }
                else
                {
                    var refillWalletInfo = balanceOperationInfo as RefillWalletInfo;
                    if (refillWalletInfo != null)
                    {
                        refill = new Refill(refillWalletInfo.Sum);
                    }
                }

                // NeedVerifyGuest can only be true for payment operations. ExchangeRate is set
                // only for BonusSystem wallets on payment operations and is null otherwise.
                list.Add(new ApplicableMarketingCampaignInfo
                {
                    MarketingCampaignId = balanceOperationInfo.MarketingCampaignId,
                    Order = initialCampaignOrder,
                    WalletId = balanceOperationInfo.BalanceInfo.Wallet.Id,
                    ProgramName = balanceOperationInfo.BalanceInfo.Wallet.ProgramName,
                    ProgramType = LoyaltyResultConverter.ToDto(balanceOperationInfo.BalanceInfo.Wallet.ProgramType),
                    PaymentLimit = paymentLimit,
                    Refill = refill,
                    NeedVerifyGuest = paymentFromBalanceInfo != null && paymentFromBalanceInfo.NeedGuestVerification,
                    ExchangeRate = balanceOperationInfo.BalanceInfo.Wallet.ProgramType == ProgramType.BonusSystem ?
                        (paymentFromBalanceInfo == null ? (int?)null : paymentFromBalanceInfo.ExchangeRate) :
                        null
                });
                initialCampaignOrder++;
            }
            return list;
        }

        #endregion

        #region Cancel payment

        /// <summary>
        /// Has the same guest-or-certificate precondition as PayFromBalances, but throws on
        /// failure. It resets only the first not-yet-reset pay or hold transaction with the given
        /// external id; if none matches, it only logs.
        /// </summary>
        public void CancelPayment(ISession session, PosOrder order, Guid externalTransactionId)
        {
            if (session == null) throw new ArgumentNullException("session");
            if (order == null) throw new ArgumentNullException("order");

            if (!order.GuestId.HasValue)
            {
                if (!order.CertificateId.HasValue)
                {
                    throw new ArgumentException("Both GuestId and CertificateId can't be null at the same time.");
                }
            }
            
            Guest guest = null;
            // For certificate-only orders guest stays null, and the lookup relies on the
            // certificate id instead.
            if (order.GuestId.HasValue)
            {
                guest = Repositories.Guest.GetById(session, order.GuestId.Value);
            }

            var payTransaction =
                Repositories.Transaction
                    .GetNotResetPayFromBalanceOrHoldMoneyTransactions(session, guest, order.CertificateId, order.Id)
                    .FirstOrDefault(x => x.ExternalTransactionId == externalTransactionId);

            if (payTransaction != null)
            {
                Repositories.Transaction.ResetTransaction(session, payTransaction);
                ClearHoldTransactionInfoIfNeeded(payTransaction, order);
            }
            else
            {
                Log.InfoFormat("PayFromWalletTransaction/HoldMoneyTransaction with externalTransactionId {0} not found.", externalTransactionId);
            }
        }

        /// <summary>
        /// Unlike CancelPayment, an order with neither guest nor certificate returns silently.
        /// Otherwise it resets every pay and hold transaction for the order, then refills and
        /// category changes when a guest exists.
        /// </summary>
        public void AbortLoyaltyResult(ISession session, PosOrder order)
        {
            if (session == null) throw new ArgumentNullException("session");
            if (order == null) throw new ArgumentNullException("order");

            if (!order.GuestId.HasValue && !order.CertificateId.HasValue)
                return;
            
            Guest guest = null;
            if (order.GuestId.HasValue)
            {
                guest = Repositories.Guest.GetById(session, order.GuestId.Value);
            }

            // Отмена списания с кошелька
            foreach (var payTransaction in Repositories.Transaction.GetNotResetPayFromBalanceOrHoldMoneyTransactions(session, guest, order.CertificateId, order.Id))
            {
                Repositories.Transaction.ResetTransaction(session, payTransaction);
                ClearHoldTransactionInfoIfNeeded(payTransaction, order);
            }

            // Refills are only looked up for a guest, since the query is keyed by guest.
            if (guest != null)
            {
                // Отмена начисления на кошелек
                foreach (var refillTransaction in Repositories.Transaction.GetNotResetRefillWalletFromOrderTransactions(session, guest, order.Id))
                {
                    Repositories.Transaction.ResetTransaction(session, refillTransaction);
                }
            }

            if (order.GuestId.HasValue)
            {
                // All of the order's transactions are loaded once. Category assignments are
                // compensated before category removals.
                var allOrderTransaction = Repositories.Transaction.GetAllByOrderId(session, order.Id);

                // Отмена назначения категорий
                foreach (var transaction in allOrderTransaction.OfType<SetGuestCategoryTransaction>())
                    ResetTransaction(session, transaction);

                // Отмена снятия категорий
                foreach (var transaction in allOrderTransaction.OfType<RemoveGuestCategoryTransaction>())
                    ResetTransaction(session, transaction);
            }
        }

        /// <summary>
        /// Undoes a category assignment by deleting the guest's binding. Only when a binding was
        /// actually deleted does it record a RemoveGuestCategoryTransaction carrying the same
        /// order, campaign and action. OrderId.Value throws if the original has no order id.
        /// </summary>
        static void ResetTransaction(ISession session, SetGuestCategoryTransaction transaction)
        {
            var guest = transaction.Guest;
            var guestCategory = Repositories.GuestCategory.GetById(session, transaction.GuestCategoryId);

            if (Repositories.GuestCategoryBinding.DeleteBindingIfExists(session, guest, guestCategory))
            {
                var transactionForReset =
                    new RemoveGuestCategoryTransaction(
                        guest,
                        guestCategory.Id,
                        transaction.OrderId.Value,
                        SystemTime.Now,
                        PosToEngineConverter.GetCategoryTransactionDescription(guestCategory.Name, guestCategory.Id),
                        transaction.MarketingCampaignId,
                        transaction.ActionId);

                Repositories.Transaction.Add(session, transactionForReset);
                Log.InfoFormat("Delete category {0} from guest {1}.", guestCategory.Id, guest.Id);
            }
            else
            {
                Log.InfoFormat("Cannot delete category {0} from guest {1}, because guest does not have it.", guestCategory.Id, guest.Id);
            }
        }

        /// <summary>
        /// Only confirmed or unconfirmed hold transactions clear the order's whole
        /// AppliedHoldMarketingCampaigns list, so the next PayFromBalances stops swapping campaigns
        /// for their hold campaigns. Any other transaction leaves the order untouched.
        /// </summary>
        private void ClearHoldTransactionInfoIfNeeded(IPayFromBalanceTransaction payFromBalanceTransaction, PosOrder order)
        {
            if (!(payFromBalanceTransaction is HoldMoneyTransactionUnconfirmed || payFromBalanceTransaction is HoldMoneyTransaction))
                return;

            order.AppliedHoldMarketingCampaigns = null;
            Repositories.Order.Update(order);
        }

        /// <summary>
        /// The inverse of the overload above. It re-adds the category and records a
        /// SetGuestCategoryTransaction only when AddBinding reports the binding was added; if the
        /// guest already has the category, it only logs.
        /// </summary>
        static void ResetTransaction(ISession session, RemoveGuestCategoryTransaction transaction)
        {
            var guest = transaction.Guest;
            var guestCategory = Repositories.GuestCategory.GetById(session, transaction.GuestCategoryId);

            if (Quarimex.Pos.Domain.Repositories.GuestCategoryBinding.AddBinding(session, guest, guestCategory))
            {
                var transactionForReset =
                    new SetGuestCategoryTransaction(
                                                    guest,
                                                    transaction.GuestCategoryId,
                                                    transaction.OrderId.Value,
                                                    SystemTime.NowOffset,
                                                    PosToEngineConverter.GetCategoryTransactionDescription(guestCategory.Name, transaction.GuestCategoryId), 
                                                    transaction.MarketingCampaignId,
                                                    transaction.ActionId);

                Repositories.Transaction.Add(session, transactionForReset);
                Log.InfoFormat("Set category {0} for guest {1}.", guestCategory.Id, guest.Id);
            }
            else
            {
                Log.InfoFormat("Cannot add category {0} to guest {1}, because guest already has it.", guestCategory.Id, guest.Id);
            }
        }
        #endregion
    }
}
