using System.Runtime.Serialization;
using RmsApi.Contracts.DeliveryOrder;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
	/// <summary>
	/// Request body for a combo price: the delivery-order items, under the key items, with a public
	/// setter.
	/// </summary>
	[DataContract(Name = "getComboPriceRequest")]
	public sealed class GetComboPriceRequest
	{
		[DataMember(Name = "items")]
		public DeliveryOrderItem[] OrderItems { get; set; }
	}
}
