/*
 * Adapts any ITransaction into the IAffectCountersTransactionInfo shape used by recalculation. The
 * constructor copies the common fields and then fills the extra fields through runtime type
 * checks. The protected constructor and setters, together with the string form of the type, allow
 * an instance to be filled without a transaction.
 */
using System;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.Transaction;

namespace jalneLio.Domain.DAL.Counter
{
    public class RecalculationTransactionInfo : IAffectCountersTransactionInfo
    {
        protected RecalculationTransactionInfo()
        {
        }

        public RecalculationTransactionInfo(BO.Transaction.ITransaction transaction)
        {
            CreatedOn = transaction.CreatedOn;
            TransactionType = transaction.TransactionType;
            CompanyId = transaction.Company.Id;
            // Only a MoneyTransaction supplies login info, counters and sum. Any other transaction
            // leaves SpecificLoginInfoId null, Sum at 0 and AffectedCounters at its default.
            if (transaction is MoneyTransaction moneyTransaction)
            {
                // The null-conditional gives a null id when the transaction has no login info,
                // instead of throwing.
                SpecificLoginInfoId = moneyTransaction.SpecificLoginInfo?.Id;
                AffectedCounters = moneyTransaction.AffectedCounters;
                Sum = moneyTransaction.Sum;
            }

            // This check is separate from the one above, so a wallet transaction gets WalletId on
            // top of whatever the money branch set.
            if (transaction is MoneyWalletTransaction moneyWalletTransaction)
            {
                WalletId = moneyWalletTransaction.WalletId;
            }

            // Count is copied only for these two types. Other IIntegerTransaction implementations
            // keep Count null.
            if (transaction is IIntegerTransaction integerTransaction &&
                (integerTransaction is PayFromWalletTransaction ||
                 integerTransaction is HoldMoneyFromOrderTransaction))
            {
                Count = integerTransaction.Count;
            }
            
        }
        public DateTimeOffset CreatedOn { get; protected set; }
        public TransactionType TransactionType { get; protected set; }

        /// <summary>
        /// Exposes the enum as its name. The setter uses a case-sensitive Enum.Parse, which throws
        /// ArgumentException on an unknown name and ArgumentNullException on null, and accepts a
        /// numeric string even when that number is not defined in the enum.
        /// </summary>
        public string TransactionTypeString
        {
            get => TransactionType.ToString();
            set => TransactionType = (TransactionType) Enum.Parse(typeof(TransactionType), value);
        }

        public Guid? SpecificLoginInfoId { get; protected set; }
        public short CompanyId { get; protected set; }
        public Guid? WalletId { get; protected set; }
        public decimal Sum { get; protected set; }
        public int? Count { get; protected set; }
        public AffectedCounters AffectedCounters { get; set; }
    }
}
