/*
 * Connects orders to the loyalty engine: it runs the engine, pays from guest balances, commits the
 * engine's operations, and undoes their effects for cancelled or removed orders. GetLoyaltyResult
 * is the single entry to the engine; it returns an empty result when no campaign bindings fired.
 * PayFromBalances builds an engine context from campaigns bound to the requested wallets, pays,
 * then queues unconfirmed SMS. CommitLoyaltyResult runs the engine and passes each kind of
 * operation to OperationProcessor and the discount processor in a fixed order. CancelPayment and
 * AbortLoyaltyResult reset recorded transactions; category changes are reversed by adding opposite
 * category transactions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Transaction;
using Quarimex.Pos.Domain.Dal;
using Quarimex.Pos.Host.Converter;
using Quarimex.Pos.Host.Payment;
using jalneLio.Common;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Razor.Models;
using LoyaltyProgramEngine.Razor.Models.Cheques;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.WalletOperations;
using NHibernate;
using Quarimex.Pos.Converters;
using NullReferenceException = System.NullReferenceException;
using midaRex.Pos.Synchronization.Services;

namespace Quarimex.Pos.Host.Loyalty
{
    /// <summary>
    /// Методы работы с LoyaltyProgramEngine.
    /// </summary>
    public class QuarimexPosLoyaltyService
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof (QuarimexPosLoyaltyService));

        /// <summary>
        /// Passed into the engine context that PayFromBalances builds, so templates rendered there
        /// use this print service.
        /// </summary>
        private readonly IPrintService printService;

        public QuarimexPosLoyaltyService(IPrintService printService)
        {
            this.printService = printService;
        }

        /// <summary>
        /// Возвращает результат работы сервиса карт лояльности для заказа.
        /// </summary>
        /// <param name="engineContext">Контекст движка LoyaltyProgramEngine.</param>
        /// <exception cref="ArgumentNullException"/>
        public LoyaltyResult GetLoyaltyResult(LoyaltyEngineContext engineContext)
        {
            // A null context fails here rather than inside the engine.
            if (engineContext == null)
            {
                throw new ArgumentNullException("engineContext");
            }

            // Если сработавших условий на акцию нет, то и результат проверки на акцию нет.
            if (!engineContext.Bindings.Any())
            {
                // The engine is not called at all in this case.
                return new LoyaltyResult();
            }

            // Получаем результат работы сервиса карт лояльности (движка).
            return LoyaltyEngine.GetLoyaltyResult(engineContext);
        }

        /// <summary>
        /// Оплачивает заказ с лицевого счета гостя
        /// на основе анализа информации полученной от LoyaltyProgramEngine.
        /// </summary>
        /// <param name="session">Сессия БД.</param>
        /// <param name="request">Данные запроса на оплату.</param>
        /// <param name="order">Заказ.</param>
        /// <param name="offlineStatusChecker">Объект для проверки режима "Онлайн/Офлайн"</param>
        /// <param name="posMonitoringService">Мониторинг</param>
        public void PayFromBalances(ISession session, PayRequest request, PosOrder order, OfflineStatusChecker offlineStatusChecker, PosMonitoringService posMonitoringService)
        {
            if (order == null)
            {
                throw new ArgumentNullException("order");
            }

            // The order must carry a guest, a certificate or both, since balance payments are tied
            // to one of them.
            if (order.GuestId == null && order.CertificateId == null)
            {
                throw new ArgumentException("Both guest and certificate can't be null at the same time.");
            }

            if (request.Payments == null)
            {
                throw new ArgumentNullException("Payments");
            }

            // Only the total is checked, so entries of 50 and -50 also count as zero. The call
            // then ends with a log line, and neither the engine nor any payment runs.
            if (request.Payments.Sum(wp => wp.Sum) == 0)
            {
                Log.InfoFormat("RequestedPaySum equals zero.");

                return;
            }

            // One id per payment entry, duplicates included; only campaigns bound to these wallets
            // are activated for the engine run.
            var walletIds = request.Payments.Select(p => p.WalletId).ToArray();

            // все сработавшие маркетинговые кампании - из карт сработавших по кондишинам заказа
            var activatedCampaignIds = Domain.Repositories.MarketingCampaignToWalletBinding.GetMarketingCampaignsByWalletIds(session, walletIds);

            // The context uses normal cheque generation, runs all discounts and includes the
            // order's manually activated conditions. Order is assigned in the initializer, so the
            // builder has it before Get() builds the context.
            var engineContext = new LoyaltyEngineContextBuilder(
                session,
                offlineStatusChecker,
                ChequeGenerationMode.UseNormalMode,
                activatedCampaignIds,
                DiscountsMode.RunAll,
                order.ActivatedManualConditions,
                printService,
                posMonitoringService)
            {
                Order = order
            }.Get();

            // Going through GetLoyaltyResult means a context with no bindings yields an empty
            // result instead of an engine run.
            var loyaltyResult = GetLoyaltyResult(engineContext);
            var paymentFromBalanceInfos = loyaltyResult.Payments.ToList();

            // Payments are applied before any SMS is queued, so an exception from the payment step
            // leaves no SMS transactions added in this call.
            PaymentHelper.PayFromBalances(session, request, order, paymentFromBalanceInfos);
            // отправляем смс о применении кондиции с действием
            ProcessPayFromBalanceSmses(session, engineContext, loyaltyResult.Operations.OfType<CanPayFromBalanceOperation>());
        }

        /// <summary>
        /// Queues one unconfirmed SMS transaction per payment operation that asks for a custom SMS,
        /// has a non-empty template and names a user wallet. Operations are skipped when the
        /// campaign's SMS check fails or the rendered text is empty.
        /// </summary>
        private void ProcessPayFromBalanceSmses(ISession session, LoyaltyEngineContext engineContext, IEnumerable<CanPayFromBalanceOperation> operations)
        {
            if (engineContext == null)
            {
                throw new ArgumentNullException("engineContext");
            }

            // Captured once, so every SMS queued in this call shares the same CreatedOn value.
            var transactionCreationTime = SystemTime.NowOffset;

            foreach (var operation in operations.Where(x => x.SendCustomSms
                                                            && !string.IsNullOrEmpty(x.SmsTemplate)
                                                            && x.UserWalletId != null))
            {
                // First throws InvalidOperationException if no binding in the context has the
                // operation's campaign id.
                var campaignBindInfo = engineContext.Bindings
                    .First(x => x.CampaignInfo.Id == operation.MarketingCampaignId)
                    .CampaignInfo;

                if (!SmsHelper.CanSendSms(campaignBindInfo))
                {
                    continue;
                }

                var template = operation.SmsTemplate;
                // The organization's currency goes into the template model, so sums in the SMS
                // text are formatted in that currency.
                var convertContext = new ConvertContext(engineContext.Organization.Currency);
                var renderTemplateInfo = PaymentActionSms.Create(engineContext, convertContext, operation);
                // The template is rendered against a model built from the context and the
                // operation; an empty render is treated as nothing to send.
                var smsText = engineContext.PrintService.RunTemplateSafe(renderTemplateInfo, template);

                if (string.IsNullOrEmpty(smsText))
                {
                    continue;
                }

                // UserWalletId is non-null here because of the filter above; the SMS goes to the
                // guest who owns that user wallet.
                var recipient = Domain.Repositories.UserWallet.GetById(session, operation.UserWalletId.Value).Guest;
                //Что бы смс не дублировались после отката транзакции создаем транзакцию SendSmsTransactionUnconfirmed
                var transaction = new SendSmsTransactionUnconfirmed
                {
                    CreatedOn = transactionCreationTime,
                    OrderId = engineContext.Order.Id,
                    SmsText = smsText,
                    MarketingCampaignId = operation.MarketingCampaignId,
                    SmsDieTime = SystemTime.NowOffset,
                    Guest = recipient
                };

                Quarimex.Pos.Domain.Repositories.Transaction.Add(session, transaction);
            }
        }

        /// <summary>
        /// Применяет к заказу скидки и кондиции по кошелькам.
        /// </summary>
        /// <param name="ctx">Контекст.</param>
        /// <param name="order">Заказ.</param>
        /// <param name="engineContext">Контекст работы движка</param>
        /// <returns>Отчет по исполнению акций.</returns>
        /// <exception cref="NullReferenceException">Заказ не содержит клиента или гостевой карты.</exception>
        public LoyaltyResult CommitLoyaltyResult(CallContext ctx, PosOrder order, LoyaltyEngineContext engineContext)
        {
            // Runs the engine again on the given context instead of reusing an earlier result,
            // then commits whatever operations it returns.
            var loyaltyResult = GetLoyaltyResult(engineContext);
            var processor = new OperationProcessor(ctx.Session);
            
            // Built with the same session and the engine context's guest, so discount changes join
            // the same unit of work as the other operations.
            IDiscountOperationProcessor discountProcessor = new CommitDiscountOperationProcessor(
                ctx.Session, engineContext.Guest);

            ProcessOperations(loyaltyResult, processor, discountProcessor, order);

            return loyaltyResult;
        }

        /// <summary>
        /// Обработка операций.
        /// </summary>
        /// <param name="loyaltyResult">Результат лояльности.</param>
        /// <param name="processor">Процессор.</param>
        /// <param name="discountProcessor">Обработчик скидок.</param>
        /// <param name="order">Заказ.</param>
        private static void ProcessOperations(
                            LoyaltyResult loyaltyResult,
                            OperationProcessor processor,
                            IDiscountOperationProcessor discountProcessor,
                            PosOrder order)
        {
            // Order of processing: wallet refills, category changes, SMS, counter changes, and
            // discounts last, with the flag set to true.
            var operations = loyaltyResult.Operations;

            foreach (var addMoneyInWalletOperation in operations.OfType<AddMoneyInWalletOperation>())
            {
                // Refills run only when the order has a guest, although OperationProcessor itself
                // loads the guest from the operation's GuestId.
                if (order.GuestId != null)
                {
                    Log.DebugFormat("Processing operation {0} for user: {1}.",
                        typeof(AddMoneyInWalletOperation), addMoneyInWalletOperation.GuestId);

                    processor.Process(addMoneyInWalletOperation, order.Id);
                }
            }

            // Distinct relies on the operation type's own equality, so repeats that compare equal
            // are applied once rather than producing duplicate category transactions.
            foreach (var changeGuestCategoryOperation in operations.OfType<ChangeGuestCategoryOperation>().Distinct())
            {
                processor.Process(changeGuestCategoryOperation, order.Id);
            }

            foreach (var sendSmsOperation in operations.OfType<SendSmsOperation>())
            {
                processor.Process(sendSmsOperation, order.Id);
            }

            foreach (var changeCounterValueOperation in operations.OfType<ChangeCounterValueOperation>())
            {
                processor.Process(changeCounterValueOperation, order.Id);
            }

            // Discounts receive the full operation list, not only the types handled above.
            discountProcessor.ProcessOperations(order, operations, true);
        }

        /// <summary>
        /// Возвращает операции по обновлению балансов гостей.
        /// </summary>
        /// <param name="loyaltyResult">Результат работы движка карт лояльности.</param>
        /// <param name="initialCampaignOrder">Порядок отображения кошельков.</param>
        /// <returns>Операции по обновлению балансов гостей.</returns>
        public IEnumerable<ApplicableMarketingCampaignInfo> GetWalletOperations(
            LoyaltyResult loyaltyResult, int initialCampaignOrder)
        {
            // Maps each balance operation to a campaign entry for display. Payment operations get
            // a limit from 0 to the payment limit's Sum; refill operations get a Refill of their
            // Sum; other kinds get neither. Order numbers rise by one per entry, so a start of 5
            // with three operations gives 5, 6 and 7.
            var applicableMarketingCampaigns = new List<ApplicableMarketingCampaignInfo>();

            foreach (var balanceOperation in loyaltyResult.BalanceOperations)
            {
                PaymentLimit paymentLimit = null;
                Refill refill = null;

                switch (balanceOperation)
                {
                    case IPaymentFromBalanceInfo paymentOperation:
                        paymentLimit = new PaymentLimit { MinSum = 0, MaxSum = paymentOperation.PaymentLimit.Sum };
                        break;
                    case RefillWalletInfo refillWalletInfo:
                        refill = new Refill(refillWalletInfo.Sum);
                        break;
                }

                var paymentBalanceInfo = balanceOperation as IPaymentFromBalanceInfo;
                var campaign = new ApplicableMarketingCampaignInfo
                {
                    MarketingCampaignId = balanceOperation.MarketingCampaignId,
                    Order = initialCampaignOrder,
                    WalletId = balanceOperation.BalanceInfo.Wallet.Id,
                    ProgramName = balanceOperation.BalanceInfo.Wallet.ProgramName,
                    ProgramType = LoyaltyResultConverter.ToDto(balanceOperation.BalanceInfo.Wallet.ProgramType),
                    PaymentLimit = paymentLimit,
                    Refill = refill,
                    NeedVerifyGuest = paymentBalanceInfo?.NeedGuestVerification ?? false
                };

                applicableMarketingCampaigns.Add(campaign);
                initialCampaignOrder++;
            }

            return applicableMarketingCampaigns;
        }

        /// <summary>
        /// Возвращает средства на баланс гостя для удаленного заказа.
        /// </summary>
        /// <param name="session">Сессия БД.</param>
        /// <param name="order">Заказ.</param>
        /// <param name="externalTransactionId">GUID платежа.</param>
        public void CancelPayment(ISession session, PosOrder order, Guid externalTransactionId)
        {
            // The same guest-or-certificate rule as in PayFromBalances applies here.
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
                throw new ArgumentException("Both GuestId and CertificateId can't be null at the same time.");
            }

            // Stays null for certificate-only orders; the lookup then relies on the certificate
            // id.
            Guest guest = null;
            if (order.GuestId != null)
            {
                guest = Domain.Repositories.Guest.GetById(session, order.GuestId.Value);
            }

            // Among pay-from-balance transactions for this order that are not yet reset, only the
            // first one with a matching external id is reset.
            var payFromWalletTransaction =
                Domain.Repositories.Transaction.GetNotResetPayFromBalanceTransactions(session, guest, order.CertificateId, order.Id)
                    .FirstOrDefault(x => x.ExternalTransactionId == externalTransactionId);

            if (payFromWalletTransaction != null)
            {
                Domain.Repositories.Transaction.ResetTransaction(session, payFromWalletTransaction);
            }
            else
            {
                // An unknown or already reset payment id is not an error; the call logs it and
                // returns.
                Log.InfoFormat("PayFromWalletTransaction with externalTransactionId {0} not found.",
                    externalTransactionId);
            }
        }

        /// <summary>
        /// Удаление влияния лояльности на заказ для удаляемого заказа.
        /// </summary>
        /// <param name="session">Сессия БД.</param>
        /// <param name="order">Удаляемый заказ.</param>
        public void AbortLoyaltyResult(ISession session, PosOrder order)
        {
            // Undoes the loyalty effects of an order that is being deleted. Balance payments are
            // reset for a guest or certificate, and refills only for a guest. Category changes
            // recorded for the order are reversed by adding opposite category transactions.
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (order == null)
            {
                throw new ArgumentNullException("order");
            }

            if (order.GuestId != null || order.CertificateId != null)
            {
                Guest guest = null;
                if (order.GuestId != null)
                {
                    guest = Domain.Repositories.Guest.GetById(session, order.GuestId.Value);
                }

                var oldPayFromWalletTransactions =
                    Domain.Repositories.Transaction.GetNotResetPayFromBalanceTransactions(
                        session, guest, order.CertificateId, order.Id);

                foreach (var payFromWalletTransaction in oldPayFromWalletTransactions)
                {
                    Domain.Repositories.Transaction.ResetTransaction(session, payFromWalletTransaction);
                }

                if (guest != null)
                {
                    // Refills from the order are searched only by guest; certificate-only orders
                    // have none to reset here.
                    var oldRefillTransactions = Domain.Repositories.Transaction.GetNotResetRefillWalletFromOrderTransactions(
                        session, guest, order.Id);

                    foreach (var refillTransaction in oldRefillTransactions)
                    {
                        Domain.Repositories.Transaction.ResetTransaction(session, refillTransaction);
                    }
                }
            }

            if (order.GuestId != null)
            {
                // Category transactions are fetched for the whole order. Additions are reversed
                // before removals.
                var transactions = Domain.Repositories.Transaction.GetAllByOrderId(session, order.Id);
                foreach (var setGuestCategoryTransaction in transactions.OfType<SetGuestCategoryTransaction>())
                {
                    ResetTransaction(session, setGuestCategoryTransaction);
                }

                // Транзакции по удалению категорий.
                foreach (var removeGuestCategoryTransaction in transactions.OfType<RemoveGuestCategoryTransaction>())
                {
                    ResetTransaction(session, removeGuestCategoryTransaction);
                }
            }
        }

        /// <summary>
        /// Сбрасывает транзакцию.
        /// </summary>
        /// <param name="session">Сессия.</param>
        /// <param name="transaction">Транзакция.</param>
        private static void ResetTransaction(ISession session, SetGuestCategoryTransaction transaction)
        {
            // Removes the category the transaction added and records the removal. Nothing is
            // recorded when the guest no longer has that category. The transaction's OrderId must
            // have a value, or Value throws.
            var guest = transaction.Guest;
            // Можем сделать без Get, потому что ограничений на категорию нет в схеме бд.
            var category = Domain.Repositories.GuestCategory.GetById(session, transaction.GuestCategoryId);

            if (Domain.Repositories.GuestCategoryBinding.DeleteBindingIfExists(session, guest, category))
            {
                var removeTransaction = new RemoveGuestCategoryTransaction(
                    guest, category.Id, transaction.OrderId.Value, SystemTime.Now,
                    PosToEngineConverter.GetCategoryTransactionDescription(category.Name, category.Id));
                Domain.Repositories.Transaction.Add(session, removeTransaction);

                Log.InfoFormat(
                    "Delete category {0} from guest {1}.",
                    category.Id, guest.Id);
            }
            else
            {
                Log.InfoFormat(
                    "Cannot delete category {0} from guest {1}, because guest does not have it.",
                    category.Id, guest.Id);
            }
        }

        /// <summary>
        /// Сбрасывает транзакцию.
        /// </summary>
        /// <param name="session">Сессия.</param>
        /// <param name="transaction">Транзакция.</param>
        private static void ResetTransaction(ISession session, RemoveGuestCategoryTransaction transaction)
        {
            // Mirror of the overload above: gives back the category the transaction removed and
            // records the addition, but only when the binding call reports it was added.
            var guest = transaction.Guest;
            // Можем сделать без Get, потому что ограничений на категорию нет в схеме бд.
            var category = Domain.Repositories.GuestCategory.GetById(session, transaction.GuestCategoryId);

            if (Domain.Repositories.GuestCategoryBinding.AddBinding(session, guest, category))
            {
                var setTransaction = new SetGuestCategoryTransaction(
                    guest, transaction.GuestCategoryId, transaction.OrderId.Value, SystemTime.NowOffset,
                    PosToEngineConverter.GetCategoryTransactionDescription(category.Name, transaction.GuestCategoryId));
                Domain.Repositories.Transaction.Add(session, setTransaction);

                Log.InfoFormat(
                    "Set category {0} for guest {1}.",
                    category.Id, guest.Id);
            }
            else
            {
                Log.InfoFormat(
                    "Cannot add category {0} to guest {1}, because guest already has it.",
                    category.Id, guest.Id);
            }
        }
    }
}
