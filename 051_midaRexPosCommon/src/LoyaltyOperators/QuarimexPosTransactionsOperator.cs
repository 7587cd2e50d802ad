/*
 * Answers the loyalty engine's questions about a guest's transactions by querying the transaction
 * repositories through the session given at construction. The period overloads turn a counter
 * period or a day count into a start time counted back from the current rounded time, and AllTime
 * passes no start time. The pay-from-wallet methods also look at simulated transactions kept in
 * PaymentHelper.SimulatedTransactions for the order. One of them uses those transactions instead
 * of stored data when they add up to non-zero, and the other appends them to the stored ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context.Counter;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using jalneLio.Common;
using jalneLio.Common.Enums;
using static Quarimex.Pos.Domain.Repositories;

namespace midaRex.Pos.Common.LoyaltyOperators
{
    internal class QuarimexPosTransactionsOperator : ITransactionsOperator
    {
        private readonly ISession session;

        public QuarimexPosTransactionsOperator(ISession session)
        {
            this.session = session;
        }

        public decimal GetNotSentCloseOrderTransactionsSum(Guid guestId, CounterPeriod counterPeriod)
        {
            // AllTime means no lower bound, so null is passed; any other period gives the rounded
            // current time minus that period.
            var fromTime = counterPeriod == CounterPeriod.AllTime
                ? (DateTimeOffset?)null
                : SystemTime.NowOffset.Round().SubtractPeriod(counterPeriod);
            return Transaction.GetNotResetNotSentCloseOrderTransactionsSum(session, guestId, fromTime);
        }

        public decimal GetNotSentCloseOrderTransactionsSum(Guid guestId, int periodInDays)
        {
            var fromDate = SystemTime.NowOffset.Round().SubtractPeriod(periodInDays);
            return Transaction.GetNotResetNotSentCloseOrderTransactionsSum(session, guestId, fromDate);
        }
        
        public int GetNotSentCloseOrderTransactionsCount(Guid guestId, CounterPeriod counterPeriod)
        {
            var fromTime = counterPeriod == CounterPeriod.AllTime 
                ? (DateTimeOffset?)null
                : SystemTime.NowOffset.Round().SubtractPeriod(counterPeriod);
            return Transaction.GetNotResetNotSentCloseOrderTransactionsCount(session, guestId, fromTime);
        }

        public int GetNotSentCloseOrderTransactionsCount(Guid guestId, int periodInDays)
        {
            var fromDate = SystemTime.NowOffset.Round().SubtractPeriod(periodInDays);
            return Transaction.GetNotResetNotSentCloseOrderTransactionsCount(session, guestId, fromDate);
        }
        
        public DateTimeOffset? GetNotSentLastOrderDate(Guid guestId)
        {
            return Transaction.GetNotSentLastCloseOrderDate(session, guestId);
        }
        
        public DateTimeOffset? GetNotSentFirstOrderDate(Guid guestId)
        {
            return Transaction.GetNotSentFirstCloseOrderDate(session, guestId);
        }

        public bool IsOrderClosed(Guid orderId) 
        {
            return Transaction.IsOrderClosed(session, orderId);
        }

        public int GetNotSentRefillWalletFromOrderTransactionsCount(Guid userWalletId)
        {
            // The repository call takes the user wallet entity, so the id is resolved first.
            var userWallet = UserWallet.GetById(session, userWalletId);
            return Transaction.GetNotResetNotSentRefillWalletFromOrderTransactionsCount(session, userWallet);
        }

        /// <summary>
        /// Unsent payments from the guest's wallet, without the unconfirmed ones of this order,
        /// summed for each wallet counter period they fall in (AllTime takes them all).
        /// </summary>
        public IDictionary<CounterPeriod, TransactionsSumInfo> GetNotSentPayFromWalletTransactions(Guid userWalletId, Guid orderId)
        {
            var userWallet = UserWallet.GetById(session, userWalletId);
            var transactions = Transaction.GetNotResetNotSentPayFromWalletTransactions(session, userWallet.Guest, userWallet.Wallet.Id, orderId);
            var now = SystemTime.NowOffset.Round();

            var result = new Dictionary<CounterPeriod, TransactionsSumInfo>();
            // AllTime comes first, then each wallet counter period, and each gets an entry in
            // result.
            foreach (var period in new[] { CounterPeriod.AllTime }.Concat(CounterPeriodExtensions.UserWalletCounterPeriods))
            {
                // AllTime reuses the whole list; other periods keep transactions created at or
                // after now minus the period, and every period uses the same now taken before the
                // loop.
                var inPeriod = period == CounterPeriod.AllTime
                    ? transactions
                    : transactions.Where(t => t.CreatedOn >= now.SubtractPeriod(period)).ToList();
                // Absolute values make the total an amount regardless of sign; for example, sums
                // of -30 and -20 give 50 with a count of 2.
                result[period] = new TransactionsSumInfo(inPeriod.Sum(t => Math.Abs(t.Sum)), inPeriod.Count);
            }

            return result;
        }

        public virtual decimal GetPayFromWalletTransactionsSumOrCount(Guid orderId, ProgramType? programType, Guid? walletId, bool includeHoldSum, out decimal holdSum)
        {
            // A missing or null simulated list for this order sends the query straight to the
            // repository, which also fills holdSum.
            if (!PaymentHelper.SimulatedTransactions.TryGetValue(orderId, out var filtered)
                || filtered == null)
                return Quarimex.Pos.Domain.Repositories.Transaction.GetPayFromWalletTransactionsSumOrCount(session, orderId, programType, walletId, includeHoldSum, out holdSum);
            // When simulated data is used, holdSum stays zero.
            holdSum = default(decimal);
            var sum = filtered.Where(
                t =>
                {
                    // A null programType or walletId means no filter on that field, and hold
                    // transactions, confirmed or not, count only with includeHoldSum. For example,
                    // simulated sums of -100 on the requested wallet plus a hold of -40 give -100
                    // without includeHoldSum and -140 with it.
                    if ((programType == null || t.Wallet.Program.ProgramType == programType)
                        && (walletId == null || t.Wallet.Id == walletId))
                        return !(t is Quarimex.Pos.Domain.BO.Transaction.HoldMoneyTransaction || t is Quarimex.Pos.Domain.BO.Transaction.HoldMoneyTransactionUnconfirmed) || includeHoldSum;
                    return false;
                }).ToList().Sum(t => t.Sum);
            // A simulated total of exactly zero, including the case where nothing matched, falls
            // back to the stored transactions.
            return sum != Decimal.Zero ? sum : Transaction.GetPayFromWalletTransactionsSumOrCount(session, orderId, programType, walletId, includeHoldSum, out holdSum);
        }

        public IReadOnlyList<PayFromWalletTransactionInfo> GetPayFromWalletTransactions(Guid orderId)
        {
            IEnumerable<Quarimex.Pos.Domain.BO.Transaction.IPayFromBalanceTransaction> result = Transaction.GetPayFromWalletTransactions(session, orderId);
            // Simulated transactions are added after the stored ones and do not replace them.
            if (PaymentHelper.SimulatedTransactions.TryGetValue(orderId, out var filtered)
                && filtered != null)
                result = result.Concat(filtered);

            return result
                .Select(
                    t => new PayFromWalletTransactionInfo(
                        t.Wallet.Id,
                        t.Wallet.Program.ProgramType,
                        (t as Quarimex.Pos.Domain.BO.Transaction.Transaction)?.MarketingCampaignId,
                        Math.Abs(t.Sum),
                        t.Wallet.Program.IsExchangeRateEnabled))
                .ToList();
        }
    }
}
