/*
 * Requests payments for an order, given payment marketing campaign ids; equality covers both, the
 * hash covers only the order id, and both interface ids return OrderId.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
	[DataContract(Name = "getPaymentsRequest")]
	public class GetPaymentsRequest : IPosCachedRequest, IOrderDependentPosCacheRequest
	{
		public GetPaymentsRequest(Guid orderId, Guid[] paymentMarketingCampaigns)
		{
			OrderId = orderId;
			PaymentMarketingCampaigns = paymentMarketingCampaigns;
		}

		[DataMember(Name = "orderId")]
		public Guid OrderId { get; set; }

		/// <summary>
		/// Keeps the old applicableMarketingCampaignIds name readable: incoming values go to
		/// PaymentMarketingCampaigns, and the getter returns null, which EmitDefaultValue = false
		/// keeps out of the output.
		/// </summary>
		[DataMember(Name = "applicableMarketingCampaignIds", EmitDefaultValue = false)]
		[Obsolete]
		public Guid[] ApplicableMarketingCampaignIds_obsolete
		{
			get { return null; }
			// If both wire names are present, whichever setter runs last decides
			// PaymentMarketingCampaigns.
			set { PaymentMarketingCampaigns = value; }
		}

		[DataMember(Name = "paymentMarketingCampaigns")]
		public Guid[] PaymentMarketingCampaigns { get; set; }

		Guid IPosCachedRequest.RequestId => OrderId;

		Guid IOrderDependentPosCacheRequest.OrderId => OrderId;

		private bool Equals(GetPaymentsRequest other)
		{
			return OrderId == other.OrderId && PaymentMarketingCampaigns.SetEquals(other.PaymentMarketingCampaigns);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			return obj is GetPaymentsRequest && Equals((GetPaymentsRequest)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return OrderId.GetHashCode();
			}
		}
	}
}
