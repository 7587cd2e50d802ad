/*
 * Identifies a payment transaction to cancel within an order; the class is sealed and has value
 * equality over both Guids, with matching == and != operators.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
	[DataContract(Name = "cancelPayRequest")]
	public sealed class CancelPayRequest : IOrderDependentPosCacheRequest
	{
		public CancelPayRequest(Guid orderId, Guid transactionId)
		{
			OrderId = orderId;
			TransactionId = transactionId;
		}

		[DataMember(Name = "orderId")]
		public Guid OrderId { get; set; }

		[DataMember(Name = "transactionId")]
		public Guid TransactionId { get; set; }

		private bool Equals(CancelPayRequest other)
		{
			return OrderId.Equals(other.OrderId) && TransactionId.Equals(other.TransactionId);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			// The is check rejects other types, and because the class is sealed no derived type
			// can reach the cast.
			return obj is CancelPayRequest && Equals((CancelPayRequest)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return (OrderId.GetHashCode() * 397) ^ TransactionId.GetHashCode();
			}
		}

		/// <summary>
		/// Routes through the static object.Equals, so two nulls are equal and a null against an
		/// instance is not, without calling the instance method on null.
		/// </summary>
		public static bool operator ==(CancelPayRequest left, CancelPayRequest right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(CancelPayRequest left, CancelPayRequest right)
		{
			return !Equals(left, right);
		}
	}
}
