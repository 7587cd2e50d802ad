/*
 * Carries an order number, order and card sums and a card number; the constructor fixes the values
 * behind private setters, and equality covers all four fields.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
	[DataContract(Name = "refundExternalRequest")]
	public sealed class RefundExternalRequest
	{
		public RefundExternalRequest(int orderNumber, decimal orderSum, decimal cardSum, string cardNumber)
		{
			OrderNumber = orderNumber;
			OrderSum = orderSum;
			CardSum = cardSum;
			CardNumber = cardNumber;
		}

		[DataMember(Name = "orderNumber")]
		public int OrderNumber { get; private set; }

		[DataMember(Name = "orderSum")]
		public decimal OrderSum { get; private set; }

		[DataMember(Name = "cardSum")]
		public decimal CardSum { get; private set; }

		[DataMember(Name = "cardNumber")]
		public string CardNumber { get; private set; }

		private bool Equals(RefundExternalRequest other)
		{
			// CardNumber is dereferenced, so Equals and GetHashCode need it non-null; decimal
			// equality ignores trailing zeros, so 10.0 and 10.00 compare equal and hash alike.
			return OrderNumber.Equals(other.OrderNumber) && OrderSum.Equals(other.OrderSum) && CardSum.Equals(other.CardSum) && CardNumber.Equals(other.CardNumber);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			return obj is RefundExternalRequest && Equals((RefundExternalRequest) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Folds the four hashes in order, multiplying by 397 before each XOR; unchecked
				// lets the product wrap.
				var hashCode = OrderNumber.GetHashCode();
				hashCode = (hashCode * 397) ^ OrderSum.GetHashCode();
				hashCode = (hashCode * 397) ^ CardSum.GetHashCode();
				hashCode = (hashCode * 397) ^ CardNumber.GetHashCode();
				return hashCode;
			}
		}

		public static bool operator ==(RefundExternalRequest left, RefundExternalRequest right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(RefundExternalRequest left, RefundExternalRequest right)
		{
			return !Equals(left, right);
		}
	}
}
