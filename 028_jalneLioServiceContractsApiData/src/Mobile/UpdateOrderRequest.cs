/*
 * Request to update an order, derived from FrontApiRequest: the order id, payments, and optional
 * free product codes, coupon and manual-condition switches.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
	[DataContract(Name = "updateOrderRequest")]
	public sealed class UpdateOrderRequest : FrontApiRequest
	{
		[DataMember(Name = "orderId")]
		public System.Guid OrderId
		{
			get;
			set;
		}
		
		[DataMember(Name = "payments")]
		public PaymentRequest[] Payments
		{
			get;
			set;
		}
		
		/// <summary>
		/// Free products are bare code strings here, not FreeProduct objects.
		/// </summary>
		[DataMember(Name = "freeProducts", IsRequired = false)]
		public string[] FreeProducts
		{
			get;
			set;
		}
		
		[DataMember(Name = "coupon", IsRequired = false)]
		public string Coupon
		{
			get;
			set;
		}
		
		[DataMember(Name = "manualConditions", IsRequired = false)]
		public ManualConditionRequest[] ManualConditions
		{
			get;
			set;
		}
	}
}
