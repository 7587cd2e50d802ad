/*
 * Immutable pair of a transaction sum and a count, with value equality on both fields.
 */
using System;

namespace LoyaltyProgramEngine.Actions
{
	public struct TransactionsSumInfo : IEquatable<TransactionsSumInfo>
	{
		public decimal Sum { get; }
		public int Count { get; }
		public TransactionsSumInfo(decimal sum, int count) : this()
		{
			Sum = sum;
			Count = count;
		}

		#region Члены IEquatable<TransactionsSumInfo>

		public bool Equals(TransactionsSumInfo other) => Sum == other.Sum && Count == other.Count;

		public override bool Equals(object obj)
		{
			if (obj is null)
			{
				return false;
			}
			return (obj is TransactionsSumInfo && Equals((TransactionsSumInfo)obj));
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Multiplying the sum's hash by 397 before the XOR keeps equal part hashes from
				// cancelling to zero; unchecked lets the product wrap around.
				return (Sum.GetHashCode() * 397) ^ Count.GetHashCode();
			}
		}
		#endregion
	}
}
