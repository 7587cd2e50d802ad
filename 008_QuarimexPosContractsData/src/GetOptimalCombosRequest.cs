/*
 * Gathers an order id, an optional delivery, discount and cheque modes, campaign and manual
 * condition ids and an optional timeout into one request; both interface ids return OrderId.
 */
using System;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using Quarimex.Pos.Contracts.Data.Deliveries;

namespace Quarimex.Pos.Contracts.Data
{
	[DataContract(Name = "getOptimalCombosRequest")]
	public class GetOptimalCombosRequest : IPosCachedRequest, IOrderDependentPosCacheRequest
	{

		public GetOptimalCombosRequest(
			Guid orderId,
			Delivery delivery,
			DiscountsMode discountsMode,
			ChequeGenerationMode chequeGenerationMode,
			Guid[] paymentMarketingCampaigns,
			Guid[] activatedManualConditions,
			long? timeoutTicks)
		{
			// Stores every argument as given; the arrays are kept by reference, not copied.
			OrderId = orderId;
			Delivery = delivery;
			DiscountsMode = discountsMode;
			ChequeGenerationMode = chequeGenerationMode;
			PaymentMarketingCampaigns = paymentMarketingCampaigns;
			ActivatedManualConditions = activatedManualConditions;
			TimeoutTicks = timeoutTicks;
		}

		[DataMember(Name = "orderId")]
		public Guid OrderId { get; set; }

		[DataMember(Name = "delivery", IsRequired = false)]
		public Delivery Delivery { get; set; }

		[DataMember(Name = "discountsMode", IsRequired = false)]
		public DiscountsMode DiscountsMode { get; set; }
		
		[DataMember(Name = "chequeGenerationMode", IsRequired = false)]
		public ChequeGenerationMode ChequeGenerationMode { get; set; }

		[DataMember(Name = "paymentMarketingCampaigns")]
		public Guid[] PaymentMarketingCampaigns { get; set; }
		
		[DataMember(Name = "activatedManualConditions", IsRequired = false)]
		public Guid[] ActivatedManualConditions { get; set; }

		/// <summary>
		/// Named timeout under both DataContract and System.Text.Json serialization; null leaves
		/// the timeout unset.
		/// </summary>
		[DataMember(Name = "timeout", IsRequired = false)]
		[JsonPropertyName("timeout")]
		public long? TimeoutTicks { get; set; }

		/// <summary>
		/// Equality is inherited from object, so two instances are equal only when they are the
		/// same object.
		/// </summary>
		Guid IPosCachedRequest.RequestId => OrderId;
		Guid IOrderDependentPosCacheRequest.OrderId => OrderId;
	}
}
