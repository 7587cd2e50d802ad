/*
 * Bundles auth data, an order, an optional delivery, campaign ids and a discounts mode into one
 * request marked obsolete; both interface ids come from Order.Id, and equality compares every
 * field.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Quarimex.Pos.Contracts.Data.Deliveries;

namespace Quarimex.Pos.Contracts.Data
{
	[DataContract(Name = "checkinRequest")]
	[Obsolete("Use Authorize() + GetPayments()/UpdateOrder() instead")]
	public class CheckinRequest : IPosCachedRequest, IOrderDependentPosCacheRequest, IAuthRequest
	{
		[DataMember(Name = "authData")]
		public AuthData AuthData { get; set; }

		[DataMember(Name = "order")]
		public Order Order { get; set; }

		[DataMember(Name = "delivery", IsRequired = false)]
		public Delivery Delivery { get; set; }

		[DataMember(Name = "applicableMarketingCampaignIds")]
		public Guid[] ApplicableMarketingCampaignIds { get; set; }

		[DataMember(Name = "discountsMode", IsRequired = false)]
		public DiscountsMode DiscountsMode { get; set; }

		/// <summary>
		/// Both explicit implementations read Order.Id, so Order must be set before either id is
		/// read, or a NullReferenceException follows.
		/// </summary>
		Guid IPosCachedRequest.RequestId => Order.Id;
		Guid IOrderDependentPosCacheRequest.OrderId => Order.Id;

		private bool Equals(CheckinRequest other)
		{
			return Equals(AuthData, other.AuthData) && Equals(Order, other.Order)
			    && Equals(Delivery, other.Delivery)
				&& ApplicableMarketingCampaignIds.SetEquals(other.ApplicableMarketingCampaignIds)
				&& DiscountsMode == other.DiscountsMode;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			var other = obj as CheckinRequest;
			return other != null && Equals(other);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = (AuthData != null ? AuthData.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (Order != null ? Order.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (Delivery != null ? Delivery.GetHashCode() : 0);
				// Null reference members contribute 0; DiscountsMode adds its own hash in the last
				// multiply-by-397-and-XOR step.
				hashCode = (hashCode * 397) ^ DiscountsMode.GetHashCode();
				return hashCode;
			}
		}
	}
}
