/*
 * Answers the loyalty engine's questions about close-order transactions held locally and not yet
 * sent: per-guest sums, counts, and first and last dates, plus per-wallet refill counts,
 * order-closed checks and wallet payment totals. Most methods load the guest or wallet by ID and
 * pass that entity to the transaction repository. All queries run in the session given at
 * construction.
 */
using System;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Counter;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using Quarimex.Pos.Converters.Settings;
using Quarimex.Pos.Domain.Dal.Specifications;
using jalneLio.Common;
using NHibernate;

namespace Quarimex.Pos.Host
{
    internal class QuarimexPosTransactionsOperator : ITransactionsOperator
    {
        private readonly ISession session;

        public QuarimexPosTransactionsOperator(ISession session)
        {
            this.session = session;
        }

        /// <summary>
        /// For any period other than Overall, a cutoff is passed: the rounded current time minus
        /// one counter period. Overall passes null, so the repository gets no cutoff.
        /// </summary>
        public decimal GetNotSentCloseOrderTransactionsSum(Guid guestId, CounterPeriod counterPeriod)
        {
            var guest = Domain.Repositories.Guest.GetById(session, guestId);

            DateTimeOffset? later = null;
            if (counterPeriod != CounterPeriod.Overall)
            {
                later = SystemTime.NowOffset.Round().SubtractPeriod(counterPeriod); 
            }
            return Domain.Repositories.Transaction.GetNotResetNotSentCloseOrderTransactionsSum(session, guest, later);
        }

        /// <summary>
        /// Uses the same cutoff rule as the sum above, so a count and a sum for the same period
        /// cover the same time window.
        /// </summary>
        public int GetNotSentCloseOrderTransactionsCount(Guid guestId, CounterPeriod counterPeriod)
        {
            var guest = Domain.Repositories.Guest.GetById(session, guestId);

            DateTimeOffset? later = null;
            if (counterPeriod != CounterPeriod.Overall)
            {
                later = SystemTime.NowOffset.Round().SubtractPeriod(counterPeriod); 
            }
            return Domain.Repositories.Transaction.GetNotResetNotSentCloseOrderTransactionsCount(session, guest, later);
        }

        public DateTimeOffset? GetNotSentLastOrderDate(Guid guestId)
        {
            var guest = Domain.Repositories.Guest.GetById(session, guestId);

            return Domain.Repositories.Transaction.GetNotSentLastCloseOrderDate(session, guest);
        }

        public DateTimeOffset? GetNotSentFirstOrderDate(Guid guestId)
        {
            var guest = Domain.Repositories.Guest.GetById(session, guestId);

            return Domain.Repositories.Transaction.GetNotSentFirstCloseOrderDate(session, guest);
        }

        public bool IsOrderClosed(Guid orderId)
        {
            return Domain.Repositories.Transaction.IsOrderClosed(session, orderId);
        }
        
        public int GetNotSentRefillWalletFromOrderTransactionsCount(Guid userWalletId)
        {
            var wallet = Domain.Repositories.UserWallet.GetById(session, userWalletId);
            return Domain.Repositories.Transaction.GetNotResetNotSentRefillWalletFromOrderTransactionsCount(session, wallet);
        }

        /// <summary>
        /// The engine program type, which may be null, is mapped to its domain form before the
        /// query. walletId is passed through as given, even when null.
        /// </summary>
        public decimal GetPayFromWalletTransactionsSumOrCount(
            Guid orderId, 
            ProgramType? programType,
            Guid? walletId)
        {
            var programTypeBo = ProgramTypeConverter.EngineToBo(programType);

            return Domain.Repositories.Transaction.GetPayFromWalletTransactionsSumOrCount(session, orderId, programTypeBo, walletId);
        }
    }
}
