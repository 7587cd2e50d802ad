/*
 * Value type holding a guest's sums and counts for one wallet over a day, a week and a month.
 * Equality and hashing use all eight fields.
 */
using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    public struct UserTransactionStatistics : IEquatable<UserTransactionStatistics>
    {
        public Guid GuestId { get; set; }
        public Guid WalletId { get; set; }
        public decimal DaySum { get; set; }
        public int DayCount { get; set; }
        public decimal WeekSum { get; set; }
        public int WeekCount { get; set; }
        public decimal MonthSum { get; set; }
        public int MonthCount { get; set; }

        public bool Equals(UserTransactionStatistics other)
        {
            // Decimal fields compare by value, so 10.0m and 10.00m count as equal.
            return GuestId.Equals(other.GuestId) && WalletId.Equals(other.WalletId) && DaySum == other.DaySum && DayCount == other.DayCount && WeekSum == other.WeekSum && WeekCount == other.WeekCount && MonthSum == other.MonthSum && MonthCount == other.MonthCount;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            // A boxed UserTransactionStatistics is unboxed and compared field by field. Null or
            // any other type gives false.
            return obj is UserTransactionStatistics && Equals((UserTransactionStatistics) obj);
        }

        public override int GetHashCode()
        {
            // Each step multiplies the running hash by 397 and XORs in the next field, with
            // overflow wrapping instead of throwing. For example, a running hash of 1 and a
            // DayCount of 2 give 397 ^ 2 = 399.
            unchecked
            {
                var hashCode = GuestId.GetHashCode();
                hashCode = (hashCode*397) ^ WalletId.GetHashCode();
                hashCode = (hashCode*397) ^ DaySum.GetHashCode();
                hashCode = (hashCode*397) ^ DayCount;
                hashCode = (hashCode*397) ^ WeekSum.GetHashCode();
                hashCode = (hashCode*397) ^ WeekCount;
                hashCode = (hashCode*397) ^ MonthSum.GetHashCode();
                hashCode = (hashCode*397) ^ MonthCount;
                return hashCode;
            }
        }
    }
}
