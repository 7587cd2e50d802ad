/*
 * Turns the loyalty engine's balance-payment results for a POS order into pending wallet or
 * certificate transactions, and records on each order item how much of it was paid.
 * PayFromBalances matches each requested payment to the engine's payment infos for the same
 * wallet. It refuses or skips wallets that already have pending transactions for the order.
 * Otherwise it calls PayFromBalance on the payment infos until the requested sum is used up.
 * PayFromBalance caps the amount, writes per-item paid sums for Bonus and Money programs, and
 * hands off to the user-wallet or certificate routine, which checks the balance and creates an
 * unconfirmed payment or hold transaction. In simulation mode, user-wallet transactions go into
 * the shared SimulatedTransactions map instead of the session.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.BO.Transaction;
using static Quarimex.Pos.Domain.Repositories;
using Quarimex.Pos.Domain;

using jalneLio.Common;
using jalneLio.Common.Logging;

using LoyaltyProgramEngine.Actions.Payment;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.WalletOperations;

using NHibernate;

using Brarovo.Framework.Common;
using UserWallet = Quarimex.Pos.Domain.BO.UserWallet;
using Certificate = Quarimex.Pos.Domain.BO.Certificate.Certificate;

namespace midaRex.Pos.Common
{
    public static class PaymentHelper
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(PaymentHelper));

        /// <summary>
        /// Process-wide store of simulated user-wallet transactions, keyed by order id.
        /// AddSimulatedTransaction appends to it when PayFromBalances runs with simulatePay set.
        /// </summary>
        public static ConcurrentDictionary<Guid, IPayFromBalanceTransaction[]> SimulatedTransactions { get; } =
            new ConcurrentDictionary<Guid, IPayFromBalanceTransaction[]>();

        /// <summary>
        /// Возвращает лимиты по кошелькам, для кошельков сумма, к оплате по которым - больше нуля.
        /// </summary>
        public static IReadOnlyList<(Guid WalletId, decimal WalletLimit, decimal PaidByWallet)> GetWalletLimitsAgainstPaidByOrder(IEnumerable<ApplicableMarketingCampaignInfo> campaignInfos,
            IEnumerable<(Guid walletId, decimal amount)> orderPayments)
        {
            // Absolute values are summed per wallet, so debit-signed and credit-signed amounts
            // count alike: payments of -30 and 20 on one wallet give 50.
            var paidByWallet = orderPayments
                .GroupBy(p => p.walletId)
                .ToDictionary(g => g.Key, g => g.Sum(p => Math.Abs(p.amount)));

            // With no order payments, no wallet can qualify, so the campaign infos are not
            // scanned.
            if (paidByWallet.Count == 0)
                return Array.Empty<(Guid WalletId, decimal WalletLimit, decimal PaidByWallet)>();

            // Keeps only infos that have a non-empty campaign id and a payment limit and whose
            // wallet was paid. Limits of several campaigns on one wallet are added: limits 100 and
            // 50 on wallet W paid 120 give (W, 150, 120). A paid wallet with no qualifying
            // campaign is left out of the result.
            return campaignInfos
                .Where(i => i.MarketingCampaignId != Guid.Empty && i.PaymentLimit != null && paidByWallet.ContainsKey(i.WalletId))
                .GroupBy(i => i.WalletId)
                .Select(g => (
                    g.Key,
                    g.Sum(i => i.PaymentLimit.MaxSum),
                    paidByWallet[g.Key]))
                .ToList();
        }

        /// <summary>
        /// Снимает слепок уже оплаченных сумм по позициям заказа: бонусами и деньгами по кошелькам.
        /// </summary>
        public static Dictionary<Guid, (decimal Bonuses, decimal Money)> GetPaidSumsSnapshot(PosOrder order)
            => order.Items.ToDictionary(
                i => i.Id,
                i => (i.SumPaidByBonuses, i.SumPaidByMoneyWallet));

        /// <summary>
        /// Восстанавливает ранее снятый слепок SumPaidByBonuses/SumPaidByMoneyWallet.
        /// </summary>
        public static void RestorePaidSums(PosOrder order,
            Dictionary<Guid, (decimal Bonuses, decimal Money)> snapshot)
        {
            // Items that are missing from the snapshot keep their current sums, so a snapshot
            // taken before items were added still restores the rest.
            foreach (var item in order.Items)
            {
                if (!snapshot.TryGetValue(item.Id, out var sums))
                    continue;

                item.SumPaidByBonuses = sums.Bonuses;
                item.SumPaidByMoneyWallet = sums.Money;
            }

            // The order is saved even when no item matched the snapshot.
            Repositories.Order.Update(order);
        }

        /// <summary>
        /// Entry point for charging an order from balances. It throws if the session is null, the
        /// engine result is empty, a requested wallet has no engine payment info, pending
        /// transactions conflict with a hold, or part of a requested sum cannot be placed.
        /// </summary>
        internal static void PayFromBalances(
            ISession session,
            PayRequest request,
            PosOrder order,
            IEnumerable<IPaymentFromBalanceInfo> payments,
            bool simulatePay = false)
        {
            if (session is null)
                throw new ArgumentNullException(nameof(session));

            if (!payments.Any())
                throw new InvalidOperationException("Loyalty result contains no payment from balance operations.");

            IList<IPayFromBalanceTransaction> unconfirmedPayFromBalanceTransactions = new List<IPayFromBalanceTransaction>();
            // Pending transactions are only looked up when the order is bound to a guest or a
            // certificate; otherwise the list stays empty and no wallet is treated as already
            // charged.
            if (order.GuestId != null || order.CertificateId != null)
            {
                var guest = order.GuestId == null
                    ? null
                    : Repositories.Guest.GetById(session, order.GuestId.Value);

                unconfirmedPayFromBalanceTransactions = Repositories.Transaction
                    .GetNotResetPayFromBalanceOrHoldMoneyTransactions(
                        session,
                        guest,
                        order.CertificateId,
                        order.Id);
            }

            // Engine payment infos are grouped per balance, so each requested wallet gets every
            // campaign's payment info for that balance.
            var walletPayments = payments
                .GroupBy(p => p.BalanceInfo)
                .ToDictionary(
                    g => g.Key,
                    g => g.ToArray());

            // AppliedHoldMarketingCampaigns holds GUIDs separated by ';'. Guid.Parse throws on any
            // segment that is not a GUID, including an empty one left by a trailing separator.
            var holdCampaignsIds = order.AppliedHoldMarketingCampaigns?.Split(';').Select(Guid.Parse).ToArray();

            // обрабатываем все операции списания с балансов
            foreach (var requestedPayment in request.Payments)
            {
                var sum = requestedPayment.Sum;

                // SingleOrDefault throws if two balances in the engine result share this wallet
                // id.
                var requestedBalance = walletPayments.Keys
                    .SingleOrDefault(blnc => blnc.Wallet.Id == requestedPayment.WalletId);

                if (requestedBalance is null)
                    throw new InvalidOperationException($"Loyalty result contains no payment from wallet {requestedPayment.WalletId} operations.");

                var balancePayments = walletPayments[requestedBalance];

                var applyHold = false;

                List<IPaymentFromBalanceInfo> holdPayments = null;

                // A hold is applied when any payment info of this balance belongs to one of the
                // order's hold campaigns.
                if (!holdCampaignsIds.IsNullOrEmpty())
                {
                    holdPayments = balancePayments
                        .Where(o => o.MarketingCampaignId.In(holdCampaignsIds))
                        .ToList();

                    applyHold = holdPayments.Any();
                }

                var unconfirmedPayFromBalanceTransactionsInWallet =
                    unconfirmedPayFromBalanceTransactions
                        .Where(t => t.Wallet.Id == requestedPayment.WalletId)
                        .ToList();

                // A wallet that already has pending transactions for this order is never charged
                // twice. If a hold is involved on either side the call fails; otherwise the wallet
                // is logged and skipped, which also skips the leftover check below.
                if (!unconfirmedPayFromBalanceTransactionsInWallet.IsNullOrEmpty())
                {
                    if (applyHold || unconfirmedPayFromBalanceTransactionsInWallet
                            .Any(t => t is HoldMoneyTransactionUnconfirmed))
                    {
                        throw new InvalidOperationException(
                            "Can not pay twice from wallet using hold.");
                    }

                    Log.WarnFormat(
                        "Unexpected behaviour: trying pay from wallet {0}, when the transaction(s) {1}, connected with the same wallet, already exist(s).",
                        requestedPayment.WalletId, string.Join(";", unconfirmedPayFromBalanceTransactionsInWallet));

                    continue;
                }

                // Payment infos are consumed in order, and each returns the amount it took. For a
                // sum of 150 with limits 100 and 80, the first takes 100, the second takes the
                // remaining 50, and the loop stops at zero.
                if (!applyHold)
                {
                    // обрабатываем все операции списания с одного кошелька
                    foreach (var payment in balancePayments)
                    {
                        var paySum = PayFromBalance(
                            session,
                            order,
                            request.TransactionId,
                            payment,
                            sum,
                            requestedBalance.Wallet.ProgramType,
                            false,
                            simulatePay);

                        sum -= paySum;

                        if (sum == decimal.Zero)
                            break;
                    }
                }
                else
                {
                    // A hold charges the whole requested sum in one step, so the only bound
                    // applied is the order's SumAfterDiscount.
                    if (sum > order.SumAfterDiscount)
                    {
                        throw new InvalidOperationException($"Can not apply hold operation because requested sum ({sum}) " +
                            $"higher than order sum ({order.SumAfterDiscount}) walletId={requestedPayment.WalletId}, orderId={order.Id}.");
                    }

                    // Only the first payment info of a hold campaign carries the hold, whatever
                    // the number of matching infos.
                    var paySum = PayFromBalance(
                        session,
                        order,
                        request.TransactionId,
                        holdPayments[0],
                        sum,
                        requestedBalance.Wallet.ProgramType,
                        true,
                        simulatePay);

                    sum -= paySum;

                    // In hold mode PayFromBalance returns the full requested sum, so a completed
                    // hold reaches zero here and moves on to the next requested payment.
                    if (sum == decimal.Zero)
                        continue;
                }

                // A remainder means the limits of the wallet's payment infos were too small: 150
                // requested against limits of 100 and 30 leaves 20, and the call fails.
                if (sum > decimal.Zero)
                {
                    throw new InvalidOperationException(
                        $"Failed to fulfill payment from wallet {requestedPayment.WalletId}, {sum} left after all payments.");
                }
            }
        }

        /// <summary>
        /// Charges one payment info and returns the amount taken in program units, before any
        /// exchange-rate scaling. A non-hold charge is capped by the info's PaymentLimit.Sum; a
        /// hold takes the requested sum as is.
        /// </summary>
        private static decimal PayFromBalance(
            ISession session,
            PosOrder order,
            Guid transactionId,
            IPaymentFromBalanceInfo payment,
            decimal requestedPaySum,
            jalneLio.Common.Enums.ProgramType programType,
            bool isHold,
            bool simulatePay)
        {
            // сумма, на которую мы проводим транзакцию
            var paySum = isHold
                ? requestedPaySum
                : Math.Min(requestedPaySum, payment.PaymentLimit.Sum);

            int? count = null;

            if (payment.PaymentLimit.IsInteger)
            {
                // The integer count is derived from the full requested sum, not from the capped
                // paySum. In non-hold mode it is then capped by PaymentLimit.Count.
                var maskCount = new MostExpensiveDistributeIntegerPaymentStrategy()
                    .GetAmountByPaySum(payment.PaymentLimit.MaskItems, requestedPaySum);

                count = isHold
                    ? maskCount
                    : Math.Min(payment.PaymentLimit.Count, maskCount);
            }

            // The wallet is loaded from the session so that its current active state is checked,
            // not the state carried in the engine result.
            var wallet = Repositories.Wallet.GetById(session, payment.BalanceInfo.Wallet.Id);

            if (!wallet.IsActive)
            {
                throw new jalneLio.Service.Contracts.Front.Exceptions.JalneLioException(
                    $"Can't use wallet ({wallet}) because it is not active.)",
                    Resources.UserWalletIsNotActive);
            }

            var balanceInfo = payment.BalanceInfo;

            // An offline payment may drive the balance negative even when the info does not allow
            // a minus balance.
            var allowNegative = payment.AllowMinusBalance || payment.IsOffline;

            // для целочисленных программ указываем множитель обменного курса, для формирования инфы в транзакциях бонусов и скидок
            var exchangeRate = 1;
            if (programType == jalneLio.Common.Enums.ProgramType.Bonus)
            {
                if (payment.ExchangeRate > 1 && wallet.Program.IsExchangeRateEnabled)
                {
                    exchangeRate = payment.ExchangeRate;
                }

                var paymentsRemains = paySum;

                // Bonuses go to the most expensive mask items first, each taking at most its
                // still-unpaid-by-bonuses sum. Example: with paySum 70, item A (SumForDiscounts
                // 100, 60 after discounts, 0 paid) takes 60, and item B (40, 40, 10 paid) takes
                // the last 10. Anything still left after the last mask item is not assigned to any
                // item.
                foreach (var paidItem in payment.PaymentLimit.MaskItems.OrderByDescending(x => x.SumForDiscounts))
                {
                    if (paymentsRemains == decimal.Zero)
                        break;

                    // Single throws unless the mask item matches exactly one order item.
                    var orderItem = order.Items.Single(i => paidItem.SourceItemId == i.Id);

                    var paySumForThisItem = Math.Min(paymentsRemains, orderItem.SumAfterAllDiscounts - orderItem.SumPaidByBonuses);

                    paymentsRemains -= paySumForThisItem;

                    orderItem.SumPaidByBonuses += paySumForThisItem;

                }

                // Item sums are written and saved in simulation mode too; callers can undo them
                // with GetPaidSumsSnapshot and RestorePaidSums.
                Repositories.Order.Update(order);

            }
            else if (programType == jalneLio.Common.Enums.ProgramType.Money)
            {
                var paymentsRemains = paySum;

                // Money is spread in the mask's own order and is tracked separately from bonuses,
                // in SumPaidByMoneyWallet.
                foreach (var paidItem in payment.PaymentLimit.MaskItems)
                {
                    if (paymentsRemains == decimal.Zero)
                        break;

                    var orderItem = order.Items.Single(i => paidItem.SourceItemId == i.Id);

                    var paySumForThisItem = Math.Min(paymentsRemains, orderItem.SumAfterAllDiscounts - orderItem.SumPaidByMoneyWallet);

                    paymentsRemains -= paySumForThisItem;

                    orderItem.SumPaidByMoneyWallet += paySumForThisItem;

                }

                Repositories.Order.Update(order);

            }


            // User-wallet payments get the scaled amount along with the notification settings.
            // Certificate payments get the unscaled sum and are written to the session whether or
            // not simulatePay is set.
            switch (balanceInfo.BalanceSourceType)
            {
                case BalanceSourceType.UserWallet:
                    PayFromUserWallet(
                        session,
                        balanceInfo.Id,
                        paySum * exchangeRate,
                        order,
                        transactionId,
                        payment.MarketingCampaignId,
                        allowNegative,
                        count,
                        payment.IsOffline,
                        payment.WalletNotificationType,
                        payment.SendCustomPush,
                        payment.PushText,
                        payment.PushEndpointId,
                        isHold,
                        simulatePay);
                    break;
                case BalanceSourceType.Certificate:
                    PayFromCertificate(
                        session,
                        balanceInfo.Id,
                        paySum,
                        order,
                        wallet,
                        transactionId,
                        payment.MarketingCampaignId,
                        payment.IsOffline);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(balanceInfo.BalanceSourceType));
            }

            return paySum;
        }

        /// <summary>
        /// Deletion is the only user-wallet state checked here; the wallet's active flag is checked
        /// earlier in PayFromBalance.
        /// </summary>
        private static void CheckUserWallet(UserWallet uw)
        {
            if (uw.IsDeleted)
            {
                throw new jalneLio.Service.Contracts.Front.Exceptions.JalneLioException(
                    $"Can't use userWallet={uw.Id}, because it is deleted.",
                    Resources.UserWalletIsDeleted);
            }
        }

        /// <summary>
        /// Only runs the checks when CanBeUsed is false. The reasons are tested in a fixed order
        /// (not activated, blocked, expired, deleted) and the first match is thrown. If none
        /// matches, the method returns without throwing.
        /// </summary>
        private static void CheckCertificate(Certificate certificate)
        {
            if (!certificate.CanBeUsed)
            {
                if (!certificate.IsActivated)
                {
                    throw new jalneLio.Service.Contracts.Front.Exceptions.JalneLioException(
                        $"Can't use certificate ({certificate}), because it is not active.",
                        Resources.CertificateIsNotActivated);
                }
                if (certificate.IsBlocked)
                {
                    throw new jalneLio.Service.Contracts.Front.Exceptions.JalneLioException(
                        $"Can't use certificate ({certificate}), because it is blocked.",
                        Resources.CertificateIsBlocked);
                }
                if (certificate.IsExpired)
                {
                    throw new jalneLio.Service.Contracts.Front.Exceptions.JalneLioException(
                        $"Can't use certificate ({certificate}), because it is expired.",
                        Resources.CertificateIsExpired);
                }
                if (certificate.IsDeleted)
                {
                    throw new jalneLio.Service.Contracts.Front.Exceptions.JalneLioException(
                        $"Can't use certificate ({certificate}), because it is deleted.",
                        Resources.CertificateIsDeleted);
                }
            }
        }

        private static void PayFromUserWallet(
            ISession session,
            Guid userWalletId,
            decimal paymentSum,
            PosOrder order,
            Guid? externalTransactionId,
            Guid marketingCampaignId,
            bool allowNegative,
            int? count,
            bool isOffline,
            jalneLio.Common.Enums.WalletNotificationType walletNotificationType,
            bool sendCustomPush,
            string pushText,
            Guid? pushEndpointId,
            bool isHold,
            bool simulatePay)
        {
            // One timestamp is taken up front so that every transaction from this call carries the
            // same date.
            var transactionDate = SystemTime.NowOffset;

            var userWallet = Repositories.UserWallet.GetById(session, userWalletId);

            CheckUserWallet(userWallet);

            var isIntegerWallet = userWallet.Wallet.Program.ProgramType == jalneLio.Common.Enums.ProgramType.Integer;
            // A count must be present exactly when the program is Integer. Because count comes
            // from PaymentLimit.IsInteger, a limit that disagrees with the program type fails
            // here.
            if (isIntegerWallet != count.HasValue)
            {
                throw new ArgumentException($"Trying to pay sum {paymentSum} with integer count {count}, " +
                    $"while program type {userWallet.Wallet.Program.ProgramType} for wallet ({userWalletId}) does not allow this.");
            }

            var sumOnUserWalletBalance = Repositories.UserWallet.GetAccurateBalance(session, userWallet);

            var sumOfNotSentTransactions = Repositories.Transaction.GetUnconfirmedPayFromWalletTransactionsSum(session, userWallet.Guest, userWallet.Wallet, order.Id);

            // Pending debits are created with negative amounts, as below, so adding their sum
            // lowers what can be spent: a balance of 500 with a pending -120 leaves 380.
            decimal availableBalance = sumOnUserWalletBalance + sumOfNotSentTransactions;

            if (!allowNegative)
            {
                // Integer wallets compare the balance with the unit count, other wallets with the
                // sum. A shortfall only throws for ordinary payments; a hold is still created when
                // the balance is short.
                if (isIntegerWallet && availableBalance < count.Value || !isIntegerWallet && availableBalance < paymentSum)
                {
                    if (!isHold)
                    {
                        throw new jalneLio.Service.Contracts.Front.Exceptions.JalneLioException(
                        $"Not enough money in user wallet {userWalletId} to pay: userWallet.Balance={sumOnUserWalletBalance}, availableBalance={availableBalance}, walletIsInteger={isIntegerWallet}, to pay={(isIntegerWallet ? count.Value : paymentSum)}.",
                        Resources.NotEnoughMoneyOnUserWalletBalance);
                    }
                }
            }
            
            PayFromBalanceTransactionUnconfirmed transaction;
            if (!isHold)
            {
                // The amount is stored negative as a debit, and the recorded balance is the wallet
                // balance before pending transactions, not availableBalance.
                var paymentTransaction = new PayFromBalanceTransactionUnconfirmed(
                    order.Id,
                    userWallet.Guest,
                    default(Guid?),
                    userWallet.Wallet,
                    -paymentSum,
                    sumOnUserWalletBalance,
                    transactionDate,
                    order.TerminalGroupId)
                {
                    ExternalTransactionId = externalTransactionId,
                    MarketingCampaignId = marketingCampaignId,
                    WalletNotificationType = walletNotificationType,
                    SendCustomPush = sendCustomPush,
                    PushText = pushText,
                    PushEndpointId = pushEndpointId
                };
                transaction = paymentTransaction;

                // An offline payment is marked with the overdraft description, since it may exceed
                // the balance.
                if (isOffline)
                {
                    paymentTransaction.Description = Resources.OverdraftPayment;
                }

                // Like the amount, the unit count is stored negative.
                if (count.HasValue)
                {
                    transaction.Count = -count.Value;
                }

                // A simulated payment is kept in SimulatedTransactions under the order id and is
                // never added to the session.
                if (!simulatePay)
                {
                    Repositories.Transaction.Add(session, paymentTransaction);
                }
                else
                {
                    AddSimulatedTransaction(order, transaction);
                }

                return;
            }

            // A hold transaction carries the campaign and external id but none of the notification
            // or push settings that a payment transaction gets.
            var holdTransaction = new HoldMoneyTransactionUnconfirmed(
                    order.Id,
                    userWallet.Guest,
                    userWallet.Wallet,
                    -paymentSum,
                    sumOnUserWalletBalance,
                    transactionDate,
                    order.TerminalGroupId)
            {
                ExternalTransactionId = externalTransactionId,
                MarketingCampaignId = marketingCampaignId
            };

            if (count.HasValue)
            {
                holdTransaction.Count = -count.Value;
            }

            if (!simulatePay)
            {
                Repositories.Transaction.Add(session, holdTransaction);
            }
            else
            {
                AddSimulatedTransaction(order, holdTransaction);
            }
        }

        /// <summary>
        /// Appends by replacing the stored array with a copy that has the new transaction at the
        /// end; the first call for an order stores a one-element array.
        /// </summary>
        private static void AddSimulatedTransaction(PosOrder order, IPayFromBalanceTransaction transaction)
        {
            if (!SimulatedTransactions.TryGetValue(order.Id,
                    out var simulatedTransactions))
            {
                simulatedTransactions = [];
            }

            SimulatedTransactions[order.Id] = [.. simulatedTransactions, transaction];
        }

        private static PayFromBalanceTransactionUnconfirmed PayFromCertificate(
            ISession session,
            Guid certificateId,
            decimal paymentSum,
            PosOrder order,
            Wallet wallet,
            Guid? transactionId,
            Guid marketingCampaignId,
            bool isOffline)
        {
            var transactionDate = SystemTime.NowOffset;
            var certificate = Repositories.Certificate.GetById(session, certificateId);

            CheckCertificate(certificate);

            // The owner check runs only when the order has a guest and the certificate is bound to
            // a local or main-server guest. It compares only GuestId, so a certificate bound only
            // through MainServerGuestId is rejected for any order with a guest.
            if (order.GuestId != null && (certificate.GuestId != null || certificate.MainServerGuestId != null)
                && order.GuestId != certificate.GuestId)
            {
                throw new jalneLio.Service.Contracts.Front.Exceptions.JalneLioException(
                    $"Certificate ({certificate}) belongs to guest ({certificate.GuestIdForLog}). Order is binded to guest ({order.GuestId}).",
                    string.Format(
                        Resources.CertificateBelongsToGuestDiffferentFromOrder,
                        certificate.Number));
            }

            var sumOfNotSentTransactions = Repositories.Transaction.GetNotSentCertificateTransactionsSum(session, certificate);

            // Pending certificate debits are added to the stored balance, as for wallets. Unlike
            // the wallet path, this reduced balance is the one recorded on the transaction.
            decimal availableBalance = certificate.Balance + sumOfNotSentTransactions;

            if (availableBalance < paymentSum)
            {
                throw new jalneLio.Service.Contracts.Front.Exceptions.JalneLioException(
                    $"Not enough money on certificate balance {certificateId} to pay: balance={availableBalance}, to pay={paymentSum}.",
                    Resources.NotEnoughMoneyOnCertificateBalance);
            }

            // With no guest on the order, the transaction records no guest, only the certificate.
            var guest = order.GuestId == null
                ? null
                : Repositories.Guest.GetById(session, order.GuestId.Value);
            var transaction = new PayFromBalanceTransactionUnconfirmed(
                order.Id,
                guest,
                certificateId,
                wallet,
                -paymentSum,
                availableBalance,
                transactionDate,
                order.TerminalGroupId)
            {
                ExternalTransactionId = transactionId,
                MarketingCampaignId = marketingCampaignId
            };

            if (isOffline)
            {
                transaction.Description = Resources.OverdraftPayment;
            }

            // The certificate transaction is always written to the session; simulatePay does not
            // reach this method.
            Repositories.Transaction.Add(session, transaction);

            return transaction;
        }
    }
}
