/*
 * Runs the loyalty engine for a POS order and turns its result into stored effects: payments from
 * guest or certificate wallets, SMS and push notification transactions, wallet refills, guest
 * category changes, webhooks, counters and discounts. PayFromBalances and CommitLoyaltyResult each
 * build an engine context, get a LoyaltyResult from the shared OrderLoyaltyEngine and hand its
 * operations to helpers and processors. CancelPayment and AbortLoyaltyResult undo this work by
 * resetting the order's transactions and rolling back the paid sums kept on its items. All
 * persistence goes through the static Repositories with the caller's NHibernate session, and the
 * caller owns that session.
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
using midaRex.Pos.Common.Helpers;
using midaRex.Pos.Synchronization.Services;
using jalneLio.Common;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Placeholders;
using LoyaltyProgramEngine.WalletOperations;
using NHibernate;
using Brarovo.Framework.Common;
using MarketingCampaign = Quarimex.Pos.Domain.BO.MarketingCampaign;
using Refill = Quarimex.Pos.Contracts.Data.Refill;
using LoyaltyResult = LoyaltyProgramEngine.LoyaltyResult;
using ChequeGenerationMode = Quarimex.Pos.Contracts.Data.ChequeGenerationMode;
using DiscountsMode = LoyaltyProgramEngine.Context.DiscountsMode;
using PaymentLimit = Quarimex.Pos.Contracts.Data.PaymentLimit;
using ProgramType = jalneLio.Common.Enums.ProgramType;
using Guest = Quarimex.Pos.Domain.BO.Guest;

namespace midaRex.Pos.Common.Loyalty
{
    /// <summary>
    /// Holds no per-order state, so one instance can serve many orders; the three injected values
    /// are only passed on to the engine and the text rendering.
    /// </summary>
    public class QuarimexPosLoyaltyService
    {
        /// <summary>
        /// One logger for the class, used for timings, skipped notifications and category changes.
        /// </summary>
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof (QuarimexPosLoyaltyService));

        /// <summary>
        /// Лимит длины сообщения.
        /// </summary>
        private const int MessageLengthLimit = 255;

        /// <summary>
        /// Used in two places: the engine context builder in PayFromBalances, and rendering of SMS
        /// and push texts.
        /// </summary>
        private readonly ILoyaltyEnginePrintService loyaltyEnginePrintService;

        /// <summary>
        /// Not read here except to pass to LoyaltyEngineContextBuilder.
        /// </summary>
        private readonly bool isLoyaltyTraceEnabled;

        /// <summary>
        /// Computes the loyalty result and returns the context it was computed with; both
        /// PayFromBalances and CommitLoyaltyResult use that context afterwards.
        /// </summary>
        private readonly OrderLoyaltyEngine orderLoyaltyEngine;

        public QuarimexPosLoyaltyService(ILoyaltyEnginePrintService loyaltyEnginePrintService,
            bool isLoyaltyTraceEnabled, OrderLoyaltyEngine orderLoyaltyEngine)
        {
            this.loyaltyEnginePrintService = loyaltyEnginePrintService;
            this.isLoyaltyTraceEnabled = isLoyaltyTraceEnabled;
            this.orderLoyaltyEngine = orderLoyaltyEngine;
        }

        /// <summary>
        /// Списывает выбранные суммы с указанных счетов.
        /// </summary>
        /// <param name="request">Запрос на списание.</param>
        /// <param name="order">Заказ.</param>
        public void PayFromBalances(ISession session, PayRequest request, PosOrder order,
            IOfflineStatusChecker offlineStatusChecker, PosMonitoringService posMonitoringService, bool simulatePay=false)
        {
            // The order must name a guest or a certificate, because the engine charges the wallets
            // of one of them.
            if (order == null)
            {
                throw new ArgumentNullException("order");
            }
            if (order.GuestId == null && order.CertificateId == null)
            {
                throw new ArgumentException("Both guest and certificate can't be null at the same time.");
            }
            // The request itself is not checked for null; only its payment list is.
            if (request.Payments == null)
            {
                throw new ArgumentNullException("Payments");
            }
            // An empty payment list also sums to zero, so it returns here too, and in that case
            // the engine never runs and nothing is charged.
            if (request.Payments.Sum(wp => wp.Sum) == decimal.Zero)
            {
                Log.InfoFormat("RequestedPaySum equals zero.");
                return;
            }

            // Starts from the campaigns bound to the wallets being charged; the engine context is
            // then limited to this set.
            var marketingCampaignIds = Repositories.MarketingCampaignToWalletBinding
                .GetMarketingCampaignsByWalletIds(session, request.Payments.Select(p => p.WalletId).ToArray()).ToList();
            // Stays null when the order has no applied hold campaigns, and the notification filter
            // further down relies on that.
            HashSet<Guid> appliedHoldCampaignIds = null;

            if (!order.AppliedHoldMarketingCampaigns.IsNullOrEmpty())
            {
                // The order stores the applied hold campaigns as GUIDs joined by ';'. Guid.Parse
                // throws on an entry that is not a GUID.
                appliedHoldCampaignIds = order.AppliedHoldMarketingCampaigns.Split(';').Select(Guid.Parse)
                    .ToHashSetOrEmpty();

                // Only campaigns that can hold money and are already applied to this order are
                // swapped out.
                var holdCampaignsForCampaignIds = Repositories.ReadonlyMarketingCampaign.GetByIds(session, marketingCampaignIds, false)
                    .Where(c => c.CanHoldMoney && appliedHoldCampaignIds.Contains(c.Id))
                    .ToArray();

                // Each applied hold campaign is replaced by the campaign named in its
                // HoldCampaignId. For example, with wallet campaigns {A, B}, where A is an applied
                // hold campaign with HoldCampaignId C, the engine is given {B, C}.
                foreach (var holdCampaignsForCampaignId in holdCampaignsForCampaignIds)
                {
                    marketingCampaignIds.Remove(holdCampaignsForCampaignId.Id);
                    marketingCampaignIds.Add(holdCampaignsForCampaignId.HoldCampaignId.Value);
                }
            }
            
            

            // Cheques are generated only on guest request and discounts are turned off, so this
            // engine run only settles payments. It does not reprice the order.
            var builder = new LoyaltyEngineContextBuilder(session, offlineStatusChecker, ChequeGenerationMode.OnGuestRequest, marketingCampaignIds.ToHashSetOrEmpty(),
                DiscountsMode.None, order.ActivatedManualConditions, loyaltyEnginePrintService, posMonitoringService, isLoyaltyTraceEnabled)
            {
                Order = order
            };

            
            // The three phases are timed one after another. The same stopwatch is stopped and
            // restarted between them, and each debug line reports only its own phase.
            var stopwatch = Stopwatch.StartNew();
            // The second argument lets the engine update each order item's sum after discount
            // while it computes the result.
            var (loyaltyResult, engineContext) = orderLoyaltyEngine.GetLoyaltyResultWithContext(builder.Get,
                LoyaltyEngineHelper.GetEditOrderItemSumWithDiscountOperationAction(order));

            stopwatch.Stop();
            Log.Debug($"Pay ({nameof(simulatePay)}={simulatePay}) for order {request.OrderId} -> GetLoyaltyResult took {stopwatch.ElapsedMilliseconds} ms.");

            // Списание средств с балансов.
            var paymentInfos = loyaltyResult.Payments.ToList();
            
            // PaymentHelper receives the request together with the payment infos from the engine,
            // and the simulatePay flag is passed through to it.
            stopwatch.Restart();
            
            // The real debits are written here. All notification work below happens after the
            // payment, in the same session.
            PaymentHelper.PayFromBalances(session, request, order, paymentInfos, simulatePay);
            
            stopwatch.Stop();
            Log.Debug($"Pay for order {request.OrderId} -> PaymentHelper.PayFromBalances took {stopwatch.ElapsedMilliseconds} ms.");

            // Создание SMS и PUSH транзакций.
            stopwatch.Restart();

            // This sequence is deferred, so the hold filter added below applies when
            // ProcessPayFromBalanceNotifications enumerates it.
            var canPayFromBalanceOperations =
                loyaltyResult.Operations.OfType<CanPayFromBalanceOperation>();
            
            // Operations that belong to an applied hold campaign are left out, so they get no SMS
            // or push from this call.
            if (appliedHoldCampaignIds != null)
            {
                canPayFromBalanceOperations = canPayFromBalanceOperations.Where(x => !appliedHoldCampaignIds.Contains(x.MarketingCampaignId));
            }
            
            // A simulated payment creates no notification transactions.
            if (!simulatePay)
            {
                ProcessPayFromBalanceNotifications(session, engineContext, canPayFromBalanceOperations);
            }
            
            stopwatch.Stop();
            Log.Debug($"Pay for order {request.OrderId} -> {nameof(ProcessPayFromBalanceNotifications)} took {stopwatch.ElapsedMilliseconds} ms.");
        }

        /// <summary>
        /// Создает SMS и Push транзакции для списания средств с баланса.
        /// </summary>
        /// <param name="operations">Операции, связанные со списанием средств с баланса.</param>
        private void ProcessPayFromBalanceNotifications(ISession session,
            OrderRelatedLoyaltyEngineContext engineContext,
            IEnumerable<CanPayFromBalanceOperation> operations)
        {
            // The context is needed to render texts and to read the order's id and terminal group.
            if (engineContext == null)
            {
                throw new ArgumentNullException("engineContext");
            }
            // Taken once, so every notification created in this pass has the same CreatedOn.
            var now = SystemTime.NowOffset;

            // получение списка операций на списание (баланса) для создания SMS и Push транзакций
            foreach (var op in operations.Where(x => (IsNotificationOperation(x) || IsPushOperation(x)) && x.UserWalletId != null))
            {
                // One operation can match both checks, and then it produces both an SMS
                // transaction and a push transaction.
                if (IsNotificationOperation(op))
                    CreateSendWalletNotificationTransaction(session, engineContext, op, now);
                if (IsPushOperation(op))
                    CreateSendPushTransaction(session, engineContext, op, now);
            }
        }

        /// <summary>
        /// Computes the engine result from the supplied context factory, applies its non-payment
        /// operations to the database and returns the result to the caller. The discount processor
        /// gets the guest from the same context the result was built with.
        /// </summary>
        public LoyaltyResult CommitLoyaltyResult(CallContext ctx, PosOrder order, Func<OrderRelatedLoyaltyEngineContext> getContext)
        {
            var (loyaltyResult, engineContext) = orderLoyaltyEngine.GetLoyaltyResultWithContext(getContext, LoyaltyEngineHelper.GetEditOrderItemSumWithDiscountOperationAction(order));
            var processor = new OperationProcessor(ctx.Session);
            var discountProcessor = new CommitDiscountOperationProcessor(ctx.Session, engineContext.Guest);

            ProcessOperations(loyaltyResult, processor, discountProcessor, order);

            return loyaltyResult;
        }

        /// <summary>
        /// Проверяет, является ли операция операцией отправки SMS.
        /// </summary>
        private static bool IsNotificationOperation(CanPayFromBalanceOperation op)
        {
            // Both a notification type that sends SMS and a non-empty SMS template are needed.
            return op.WalletNotificationType.IsSendSms() && !string.IsNullOrEmpty(op.SmsTemplate);
        }

        /// <summary>
        /// Проверяет, является ли операция операцией отправки PUSH.
        /// </summary>
        private static bool IsPushOperation(CanPayFromBalanceOperation op)
        {
            // A push is sent only when the custom push flag is set and a push template is present.
            return op.SendCustomPush && !string.IsNullOrEmpty(op.PushTemplate);
        }

        /// <summary>
        /// Создает SendWalletNotification-транзакцию для заданной операции (списание с баланса).
        /// </summary>
        private void CreateSendWalletNotificationTransaction(ISession session, OrderRelatedLoyaltyEngineContext engineContext,
            CanPayFromBalanceOperation operation, DateTimeOffset now)
        {
            // Returns without writing anything if the text can't be rendered or comes back empty,
            // and the payment already made stays in place.
            string smsText;
            try
            {
                smsText = loyaltyEnginePrintService.GetPayFromBalanceSmsText(engineContext, operation);
            }
            catch (PrintServiceNotImplementedException ex)
            {
                Log.Error("Failed to create sms transaction due to unimplemented Razor functionality.", ex);
                return;
            }

            if (string.IsNullOrEmpty(smsText))
                return;

            // The recipient is the owner of the wallet that was charged, loaded by the wallet id.
            // The caller has already made sure that id is not null.
            var tr =
                new SendWalletNotificationTransactionUnconfirmed(Repositories.UserWallet.GetById(session, operation.UserWalletId.Value).Guest,
                    operation.WalletNotificationType, SystemTime.NowOffset, engineContext.Order.TerminalGroupId)
                {
                    ActionId = operation.ActionId,
                    CreatedOn = now,
                    OrderId = engineContext.Order.Id,
                    SmsText = TruncateMessage(smsText), // Обрезать слишком длинные сообщения.
                    MarketingCampaignId = operation.MarketingCampaignId
                };
            // The transaction is only added to the session; it is written when the caller's
            // session flushes or commits.
            Repositories.Transaction.Add(session, tr);
        }

        /// <summary>
        /// Создает SendPush-транзакцию для заданной операции (списание с баланса).
        /// </summary>
        private void CreateSendPushTransaction(ISession session, OrderRelatedLoyaltyEngineContext engineContext,
            CanPayFromBalanceOperation operation, DateTimeOffset now)
        {
            // Works the same way as the SMS case: an unrendered or empty text means no transaction
            // is created.
            string pushText;
            try
            {
                pushText = loyaltyEnginePrintService.GetPayFromBalancePushText(engineContext, operation);
            }
            catch (PrintServiceNotImplementedException ex)
            {
                Log.Error("Failed to create push transaction due to unimplemented Razor functionality.", ex);
                return;
            }

            if (string.IsNullOrEmpty(pushText))
                return;

           // The guest is taken from the charged wallet, the same way as in the SMS case.
           var guest = Repositories.UserWallet.GetById(session, operation.UserWalletId.Value).Guest;
            
            var tr = new SendPushTransactionUnconfirmed(engineContext.Order.TerminalGroupId)
            {
                ActionId = operation.ActionId,
                CreatedOn = now,
                OrderId = engineContext.Order.Id,
                PushEndpointId = operation.PushEndpointId,
                PushText = TruncateMessage(pushText), // Обрезать слишком длинные сообщения.
                MarketingCampaignId = operation.MarketingCampaignId,
                PushDieTime = SystemTime.NowOffset,
                Guest = guest
            };
            Repositories.Transaction.Add(session, tr);
        }
        
        /// <summary>
        /// Operations are handled by type in a fixed order: wallet top-ups, category changes,
        /// wallet notifications, webhooks, counters, and discounts last. The operation list is read
        /// once for each type.
        /// </summary>
        private static void ProcessOperations(LoyaltyResult loyaltyResult, OperationProcessor processor, IDiscountOperationProcessor discountProcessor, PosOrder order)
        {
            var operations = loyaltyResult.Operations;
            foreach (var operation in operations.OfType<AddMoneyInWalletOperation>())
            {
                // Money is added to a wallet only when the order has a guest. For an order paid
                // only by certificate these operations are skipped.
                if (order.GuestId != null)
                {
                    Log.DebugFormat("Processing operation {0} for user: {1}.", typeof(AddMoneyInWalletOperation).ToString(), operation.GuestId);
                    processor.Process(operation, order.Id);
                }
            }

            // Distinct drops repeated category operations that compare equal, so the same category
            // change is not recorded twice.
            foreach (var operation in operations.OfType<ChangeGuestCategoryOperation>().Distinct())
            {
                processor.Process(operation, order.Id, order.TerminalGroupId);
            }

            foreach (var operation in operations.OfType<SendWalletNotificationOperation>())
            {
                processor.Process(operation, order.Id, order.TerminalGroupId);
            }

            foreach (var operation in operations.OfType<SendWebHookOperation>())
            {
                processor.Process(operation, order.Id, order.TerminalGroupId);
            }

            foreach (var operation in operations.OfType<ChangeCounterValueOperation>())
            {
                processor.Process(operation, order.Id, order.TerminalGroupId);
            }

            // Discount operations are processed last. The true flag is passed to the discount
            // processor.
            discountProcessor.ProcessOperations(order, operations, true);
        }

        /// <summary>
        /// Maps each balance operation to a campaign info and numbers them in a row starting at
        /// initialCampaignOrder. For example, a start of 5 with three operations gives orders 5, 6
        /// and 7.
        /// </summary>
        public IEnumerable<ApplicableMarketingCampaignInfo> GetWalletOperations(LoyaltyResult loyaltyResult, int initialCampaignOrder)
        {
            var operations = new List<ApplicableMarketingCampaignInfo>();
            foreach (var operation in loyaltyResult.BalanceOperations)
            {
                PaymentLimit paymentLimit = null;
                if (operation is IPaymentFromBalanceInfo paymentFromBalance)
                {
                    // A payment operation becomes a limit from 0 up to the engine's limit sum.
                    // Operations of other kinds get no limit.
                    paymentLimit = new PaymentLimit() { MinSum = 0, MaxSum = paymentFromBalance.PaymentLimit.Sum };
                }
                
                // Refill is set only for wallet refill operations and is null for every other
                // kind.
                Refill refill = null;
                if (operation is RefillWalletInfo refillWallet)
                {
                    refill = new Refill(refillWallet.Sum);
                }
                
                var paymentFromBalanceInfo = operation as IPaymentFromBalanceInfo;
                operations.Add(new ApplicableMarketingCampaignInfo()
                {
                    MarketingCampaignId = operation.MarketingCampaignId,
                    Order = initialCampaignOrder,
                    WalletId = operation.BalanceInfo.Wallet.Id,
                    ProgramName = operation.BalanceInfo.Wallet.ProgramName,
                    ProgramType = LoyaltyResultConverter.ToDto(operation.BalanceInfo.Wallet.ProgramType),
                    ExchangeRate = operation.BalanceInfo.Wallet.ProgramType == ProgramType.Bonus ?
                        paymentFromBalanceInfo?.ExchangeRate : null,
                    PaymentLimit = paymentLimit,
                    Refill = refill,
                    NeedVerifyGuest = paymentFromBalanceInfo?.NeedGuestVerification ?? false
                });
                initialCampaignOrder++;
            }

            return operations;
        }

        /// <summary>
        /// Cancels one payment or hold, chosen by its external transaction id, from among the
        /// order's transactions that have not been reset. If no transaction matches, this is logged
        /// and nothing else changes.
        /// </summary>
        public void CancelPayment(ISession session, PosOrder order, Guid externalTransactionId)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            if (order == null)
            {
                throw new ArgumentNullException("order");
            }
            // Here a missing guest and certificate is an error. AbortLoyaltyResult treats the same
            // case as nothing to do.
            if (order.GuestId == null && order.CertificateId == null)
            {
                throw new ArgumentException("Both GuestId and CertificateId can't be null at the same time.");
            }
            Guest guest = null;
            if (order.GuestId != null)
            {
                guest = Repositories.Guest.GetById(session, order.GuestId.Value);
            }
            // The guest is null for a certificate-only order, and then the certificate id and
            // order id select the transactions.
            var transactions = Repositories.Transaction.GetNotResetPayFromBalanceOrHoldMoneyTransactions(session, guest, order.CertificateId, order.Id);
            var transaction = transactions.FirstOrDefault(x => x.ExternalTransactionId == externalTransactionId);
            if (transaction != null)
            {
                Repositories.Transaction.ResetTransaction(session, order, transaction);
                // Cancelling a hold also removes the order's applied hold campaigns.
                ClearHoldTransactionInfoIfNeeded(transaction, order);
                // The transaction being cancelled is passed on its own, so the remaining sum
                // counts only the payments that stay in force.
                RevertPaidSums(order, transaction, transactions.Where(t => t != transaction));
            }
            else
            {
                Log.InfoFormat("PayFromWalletTransaction/HoldMoneyTransaction with externalTransactionId {0} not found.",
                    externalTransactionId);
            }
        }

        /// <summary>
        /// Undoes everything the loyalty engine did for the order: payments and holds, refills, and
        /// guest category changes. Unlike CancelPayment, it simply returns when the order has
        /// neither guest nor certificate.
        /// </summary>
        public void AbortLoyaltyResult(ISession session, PosOrder order)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            if (order == null)
            {
                throw new ArgumentNullException("order");
            }
            if (order.GuestId == null && order.CertificateId == null)
            {
                return;
            }

            Guest guest = null;
            if (order.GuestId != null)
            {
                guest = Repositories.Guest.GetById(session, order.GuestId.Value);
            }

            var payFromBalanceOrHoldMoneyTransactions = Repositories.Transaction.GetNotResetPayFromBalanceOrHoldMoneyTransactions(session, guest, order.CertificateId, order.Id);
            // Every payment and hold of the order that has not been reset is reset. For holds, the
            // hold campaign list is cleared too.
            foreach (var transaction in payFromBalanceOrHoldMoneyTransactions)
            {
                Repositories.Transaction.ResetTransaction(session, order, transaction);
                ClearHoldTransactionInfoIfNeeded(transaction, order);
            }
            if (payFromBalanceOrHoldMoneyTransactions.Count > 0)
            {
                // Сбрасываем оплаченные суммы из заказа на случай, если системы потребителей их не сбросят.
                ResetPaidSums(order);
            }
            if (guest != null)
            {
                // Refills can only belong to a guest, so a certificate-only order skips this step.
                var refillWalletTransactions = Repositories.Transaction.GetNotResetRefillWalletFromOrderTransactions(session, guest, order.Id);
                foreach (var transaction in refillWalletTransactions)
                {
                    Repositories.Transaction.ResetTransaction(session, transaction);
                }
            }
            if (order.GuestId != null)
            {
                var setGuestCategoryTransactions = Repositories.Transaction.GetAllByOrderId<SetGuestCategoryTransaction>(session, order.Id);
                // Keeps the removals created while undoing category grants, so they are not undone
                // again in the next loop.
                var createdTransactions = new List<RemoveGuestCategoryTransaction>(setGuestCategoryTransactions.Count);
                foreach (var transaction in setGuestCategoryTransactions)
                {
                    createdTransactions.AddIfNotNull(ResetTransaction(session, transaction));
                }
                // This query runs after the new removals were added. Any of those it returns are
                // excluded by the filter below, which stops a grant from being removed and then
                // given back.
                var removeGuestCategoryTransactions = Repositories.Transaction.GetAllByOrderId<RemoveGuestCategoryTransaction>(session, order.Id);
                // The other removals made by this order are undone by giving the category back to
                // the guest.
                foreach (var transaction in removeGuestCategoryTransactions.Where(t => !createdTransactions.Contains(t)))
                {
                    ResetTransaction(session, transaction);
                }
            }
        }

        /// <summary>
        /// Undoes one category grant. If the guest still has the category, the binding is deleted
        /// and a removal transaction is recorded with the grant's order, campaign, action and
        /// terminal group. It returns that transaction, or null when the guest no longer had the
        /// category.
        /// </summary>
        private static RemoveGuestCategoryTransaction ResetTransaction(ISession session, SetGuestCategoryTransaction transaction)
        {
            var guest = transaction.Guest;
            var guestCategory = Repositories.GuestCategory.GetById(session, transaction.GuestCategoryId);
            if (Repositories.GuestCategoryBinding.DeleteBindingIfExists(session, guest, guestCategory))
            {
                var tr = new RemoveGuestCategoryTransaction(guest, guestCategory.Id, transaction.OrderId.Value, SystemTime.Now, PosToEngineConverter.GetCategoryTransactionDescription(guestCategory.Name, guestCategory.Id), transaction.MarketingCampaignId, transaction.ActionId, transaction.TerminalGroupId);
                Repositories.Transaction.Add(session, tr);
                Log.InfoFormat("Delete category {0} from guest {1}.", guestCategory.Id, guest.Id);
                return tr;
            }
            
            Log.InfoFormat("Cannot delete category {0} from guest {1}, because guest does not have it.", guestCategory.Id, guest.Id);
            return null;
        }

        /// <summary>
        /// Scales each item's paid sums by the share of payments that remain. For example, if a
        /// cancelled bonus payment of 30 leaves 70 in other bonus payments, the coefficient is
        /// 70/(70+30)=0.7, and an item that had 10.00 paid by bonuses goes down to 7.00.
        /// </summary>
        private static void RevertPaidSums(PosOrder order, IPayFromBalanceTransaction cancelledTransaction, IEnumerable<IPayFromBalanceTransaction> remainingTransactions)
        {
            // Оплаченные суммы можно возвращать только для бонусов и денег. В акциях сложно вычислить суммы для возврата.
            var programType = cancelledTransaction.Wallet.Program.ProgramType;
            if (programType != ProgramType.Bonus && programType != ProgramType.Money)
            {
                return;
            }

            var cancelledTransactionSum = Math.Abs(cancelledTransaction.Sum);
            // Only remaining payments of the same program type count, and sums are taken as
            // absolute values whatever their sign in storage.
            var remainingTransactionsSum = remainingTransactions.Where(t => t.Wallet.Program.ProgramType == programType).Sum(t => Math.Abs(t.Sum));
            // When both sums are zero, the coefficient is set to 0 so there is no division by
            // zero, and the item sums are cleared.
            var usageCoefficient = remainingTransactionsSum + cancelledTransactionSum == 0
                ? 0
                : remainingTransactionsSum / (remainingTransactionsSum + cancelledTransactionSum);
            foreach (var orderItem in order.Items)
            {
                // A bonus cancellation changes only the bonus share, and a money cancellation
                // changes only the money wallet share. Results are rounded to 2 decimals.
                if (programType == ProgramType.Bonus)
                {
                    orderItem.SumPaidByBonuses = Math.Round(orderItem.SumPaidByBonuses * usageCoefficient, 2);
                }
                else
                {
                    orderItem.SumPaidByMoneyWallet = Math.Round(orderItem.SumPaidByMoneyWallet * usageCoefficient, 2);
                }
            }
            Repositories.Order.Update(order);
        }
        
        /// <summary>
        /// Clears both paid shares on every item, whatever program the payments used.
        /// </summary>
        private static void ResetPaidSums(PosOrder order)
        {
            foreach (var orderItem in order.Items)
            {
                orderItem.SumPaidByBonuses = 0;
                orderItem.SumPaidByMoneyWallet = 0;
            }
            Repositories.Order.Update(order);
        }
        
        /// <summary>
        /// Only hold transactions, confirmed or not, clear the applied hold campaigns. For any
        /// other payment the order is left unchanged.
        /// </summary>
        private static void ClearHoldTransactionInfoIfNeeded(IPayFromBalanceTransaction payFromBalanceTransaction, PosOrder order)
        {
            if (!(payFromBalanceTransaction is HoldMoneyTransactionUnconfirmed) &&
                !(payFromBalanceTransaction is HoldMoneyTransaction))
            {
                return;
            }
            
            order.AppliedHoldMarketingCampaigns = null;
            Repositories.Order.Update(order);
        }

        /// <summary>
        /// Undoes one category removal by adding the category back. A set transaction is recorded
        /// only when a new binding was added; if the guest already had the category, this is only
        /// logged.
        /// </summary>
        private static void ResetTransaction(ISession session, RemoveGuestCategoryTransaction transaction)
        {
            var guest = transaction.Guest;
            var guestCategory = Repositories.GuestCategory.GetById(session, transaction.GuestCategoryId);
            if (Repositories.GuestCategoryBinding.AddBinding(session, guest, guestCategory))
            {
                var tr = new SetGuestCategoryTransaction(guest, transaction.GuestCategoryId,
                    transaction.OrderId.Value, SystemTime.NowOffset, PosToEngineConverter.GetCategoryTransactionDescription(guestCategory.Name, transaction.GuestCategoryId), transaction.MarketingCampaignId,
                    transaction.ActionId, transaction.TerminalGroupId);
                Repositories.Transaction.Add(session, tr);
                Log.InfoFormat("Set category {0} for guest {1}.", guestCategory.Id, guest.Id);
            }
            else
            {
                Log.InfoFormat("Cannot add category {0} to guest {1}, because guest already has it.", guestCategory.Id, guest.Id);
            }
        }

        /// <summary>
        /// Обрезать сообщение до MessageLengthLimit.
        /// </summary>
        private static string TruncateMessage(string message)
        {
            // Messages under 255 characters are returned unchanged. Longer ones, and ones of
            // exactly 255 characters, are logged in full and then cut to MessageLengthLimit.
            if (message.Length < MessageLengthLimit)
            {
                return message;
            }

            Log.Warn("Message extends limit of 255 symbols and will be cut: " + message);
            return message.Cut(MessageLengthLimit);
        }
    }
}
