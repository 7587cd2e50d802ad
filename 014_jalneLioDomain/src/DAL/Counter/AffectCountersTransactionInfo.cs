/*
 * IAffectCountersTransactionInfo is the read-only view of a transaction that counter updates
 * consume. AffectCountersTransactionInfo can only be built through its static factory, because its
 * constructor is private and its setters are private, except for AffectedCounters.
 */
using System;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.JalneLioOperations;

namespace jalneLio.Domain.DAL.Counter
{
    public interface IAffectCountersTransactionInfo
    {
        DateTimeOffset CreatedOn { get; }
        TransactionType TransactionType { get; }
        Guid? SpecificLoginInfoId { get; }
        short CompanyId { get; }
        Guid? WalletId { get; }
        decimal Sum { get; }
        int? Count { get; }
        AffectedCounters AffectedCounters { get; }

    }

    public class AffectCountersTransactionInfo : IAffectCountersTransactionInfo
    {
        private AffectCountersTransactionInfo()
        {

        }

        /// <summary>
        /// Takes CreatedOn from the order's close time, the login info id and company from the
        /// company-linked wrapper, and Sum from closeOrderSum rather than from the order. WalletId
        /// and Count stay null.
        /// </summary>
        public static AffectCountersTransactionInfo CloseOrderTransactionInfo(JalneLioOrder order, CompanyLinked<ISpecificLoginInfoLinkedEntity> sli, decimal closeOrderSum)
        {
            return new AffectCountersTransactionInfo()
            {
                CreatedOn = order.CloseTime,
                TransactionType = TransactionType.CloseOrder,
                SpecificLoginInfoId = sli.Entity.SpecificLoginInfoId,
                CompanyId = sli.CompanyId,
                AffectedCounters = order.AffectedCounters,
                Sum = closeOrderSum
            };
        }

        public DateTimeOffset CreatedOn { get; private set; }
        public TransactionType TransactionType { get; private set; }
        public Guid? SpecificLoginInfoId { get; private set; }
        public short CompanyId { get; private set; }
        public Guid? WalletId { get; private set; }
        public decimal Sum { get; private set; }
        public int? Count { get; private set; }
        /// <summary>
        /// The only public setter on this type, so AffectedCounters can still be changed after the
        /// factory returns.
        /// </summary>
        public AffectedCounters AffectedCounters { get; set; }
    }

}
