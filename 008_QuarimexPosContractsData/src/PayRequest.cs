/*
 * Describes wallet payments for an order under a transaction id; the class is sealed and has
 * equality over all three fields, with == and != operators.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
	[DataContract(Name = "payRequest")]
	public sealed class PayRequest : IOrderDependentPosCacheRequest
	{
		public PayRequest(Guid orderId, Guid transactionId, WalletPayment[] payments)
		{
			OrderId = orderId;
			TransactionId = transactionId;
			Payments = payments;
		}

		[DataMember(Name = "orderId")]
		public Guid OrderId { get; set; }

		[DataMember(Name = "transactionId")]
		public Guid TransactionId { get; set; }

		[DataMember(Name = "payments")]
		public WalletPayment[] Payments { get; set; }

		private bool Equals(PayRequest other)
		{
			// Payments go through SetEquals in Equals but stay out of GetHashCode, so requests
			// that differ only in payments collide yet compare unequal.
			return OrderId.Equals(other.OrderId) && TransactionId.Equals(other.TransactionId) && Payments.SetEquals(other.Payments);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			return obj is PayRequest && Equals((PayRequest)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// With an order hash of 1 and a transaction hash of 2, the result is 397 XOR 2 =
				// 399.
				return (OrderId.GetHashCode() * 397) ^ TransactionId.GetHashCode();
			}
		}

		public static bool operator ==(PayRequest left, PayRequest right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(PayRequest left, PayRequest right)
		{
			return !Equals(left, right);
		}
	}
}
