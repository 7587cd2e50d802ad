using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Transaction
{
    /// <summary>
    /// Per-user, per-wallet totals and counts for a day, a week and a month, with a revision
    /// number. Equality and hashing cover every field except Revision, so two snapshots that differ
    /// only in revision compare equal and hash alike.
    /// </summary>
    public struct UserTransactionStatistics : IEquatable<UserTransactionStatistics>, IRevision
    {
        /// <summary>
        /// Идентификатор пользователя.
        /// </summary>
        public Guid MainServerGuestId { get; set; }

        /// <summary>
        /// Идентификатор счета.
        /// </summary>
        public Guid WalletId { get; set; }

        /// <summary>
        /// Сумма за день.
        /// </summary>
        public decimal DaySum { get; set; }

        /// <summary>
        /// Количество за день.
        /// </summary>
        public int DayCount { get; set; }

        /// <summary>
        /// Сумма за неделю.
        /// </summary>
        public decimal WeekSum { get; set; }

        /// <summary>
        /// Количество за неделю.
        /// </summary>
        public int WeekCount { get; set; }

        /// <summary>
        /// Сумма за месяц.
        /// </summary>
        public decimal MonthSum { get; set; }

        /// <summary>
        /// Количество за месяц.
        /// </summary>
        public int MonthCount { get; set; }

        public long Revision { get; set; }


        #region Equality members

        /// <summary>
        /// Sums are compared with decimal ==, so 10.0 and 10.00 are equal.
        /// </summary>
        public bool Equals(UserTransactionStatistics other)
        {
            return MainServerGuestId.Equals(other.MainServerGuestId) && WalletId.Equals(other.WalletId) 
                                                                     && DaySum == other.DaySum && DayCount == other.DayCount 
                                                                     && WeekSum == other.WeekSum && WeekCount == other.WeekCount 
                                                                     && MonthSum == other.MonthSum && MonthCount == other.MonthCount;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            // A null or any object that is not this struct gives false.
            return obj is UserTransactionStatistics statistics && Equals(statistics);
        }

        public override int GetHashCode()
        {
            // Folds each field into the hash by multiplying by 397 and XOR-ing in the next field;
            // Revision is left out to match Equals.
            return ((((((MainServerGuestId.GetHashCode() * 397 ^ WalletId.GetHashCode()) * 397 ^ DaySum.GetHashCode()) * 397 ^ DayCount) * 397
                ^ WeekSum.GetHashCode()) * 397 ^ WeekCount) * 397 ^ MonthSum.GetHashCode()) * 397 ^ MonthCount;
        }

        #endregion
    }
}
