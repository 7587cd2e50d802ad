/*
 * Value type holding one guest's sums and counts for one wallet over a day, a week and a month,
 * with equality over all eight fields.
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

		#region Equality

		/// <summary>
		/// Equal only when every field matches. Decimal == compares values, so 1.0 and 1.00 are
		/// equal.
		/// </summary>
		public bool Equals(UserTransactionStatistics other)
		{
			return
				this.GuestId.Equals(other.GuestId) && this.WalletId.Equals(other.WalletId) && this.DaySum == other.DaySum && this.DayCount == other.DayCount && this.WeekSum == other.WeekSum &&
				this.WeekCount == other.WeekCount && this.MonthSum == other.MonthSum && this.MonthCount == other.MonthCount;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
				return false;

			// Null or a boxed value of another type gives false.
			return obj is UserTransactionStatistics && this.Equals((UserTransactionStatistics)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Each field is folded in by multiplying by 397 and then XOR-ing, and unchecked
				// lets the product wrap. Example: guest hash 1 and wallet hash 2 give 1*397 ^ 2 =
				// 399.
				int hashCode = this.GuestId.GetHashCode();

				hashCode = (hashCode * 397) ^ this.WalletId.GetHashCode();
				hashCode = (hashCode * 397) ^ this.DaySum.GetHashCode();
				hashCode = (hashCode * 397) ^ this.DayCount;
				hashCode = (hashCode * 397) ^ this.WeekSum.GetHashCode();
				hashCode = (hashCode * 397) ^ this.WeekCount;
				hashCode = (hashCode * 397) ^ this.MonthSum.GetHashCode();
				hashCode = (hashCode * 397) ^ this.MonthCount;

				return hashCode;
			}
		}

		#endregion
	}
}
