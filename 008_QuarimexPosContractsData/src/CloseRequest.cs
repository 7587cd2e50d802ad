/*
 * Closes an order with an optional delivery; both interface ids come from Order.Id, and equality
 * compares the order and delivery values.
 */
using System;
using System.Runtime.Serialization;
using Quarimex.Pos.Contracts.Data.Deliveries;

namespace Quarimex.Pos.Contracts.Data
{
	[DataContract(Name = "closeRequest")]
	public sealed class CloseRequest : IPosCachedRequest, IOrderDependentPosCacheRequest
	{
		public CloseRequest(Order order, Delivery delivery)
		{
			Order = order;
			Delivery = delivery;
		}

		[DataMember(Name = "order")]
		public Order Order { get; set; }

		[DataMember(Name = "delivery", IsRequired = false)]
		public Delivery Delivery { get; set; }

		/// <summary>
		/// Order must be non-null before these ids are read, as both dereference it.
		/// </summary>
		Guid IPosCachedRequest.RequestId => Order.Id;
		Guid IOrderDependentPosCacheRequest.OrderId => Order.Id;

		private bool Equals(CloseRequest other)
		{
			return Equals(Order, other.Order) && Equals(Delivery, other.Delivery);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) 
				return false;
			if (ReferenceEquals(this, obj)) 
				return true;
			return obj is CloseRequest && Equals((CloseRequest) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Null members hash to 0, so an instance with neither order nor delivery hashes to
				// (0 * 397) ^ 0 = 0 and equals any other such instance.
				return ((Order != null ? Order.GetHashCode() : 0) * 397) ^ (Delivery != null ? Delivery.GetHashCode() : 0);
			}
		}

		public static bool operator ==(CloseRequest left, CloseRequest right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(CloseRequest left, CloseRequest right)
		{
			return !Equals(left, right);
		}
	}
}
