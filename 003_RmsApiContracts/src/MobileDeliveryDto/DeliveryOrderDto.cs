/*
 * Delivery order contract with public setters, so callers or a serializer fill it property by
 * property. Besides id, status, phone, comment, sum, address, date, number, customer, revision,
 * problem, terminal, route position, items, payments and location, it carries a cancel time, a
 * delivery operator, an order-level discount or increase sum and a discount object. Nothing here
 * validates any of the values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using RmsApi.Contracts.DeliveryOrder;
using RmsApi.Contracts.Orders;

namespace RmsApi.Contracts.MobileDeliveryDto
{
	[DataContract]
	public class DeliveryOrderDto
	{
		[DataMember(Name = "deliveryId")]
		public Guid DeliveryId { get; set; }

		[DataMember(Name = "deliveryStatus", IsRequired = false)]
		public string DeliveryStatus { get; set; }
		
		[DataMember(Name = "phoneNumber", IsRequired = false)]
		public string PhoneNumber { get; set; }
		
		[DataMember(Name = "comment", IsRequired = false)]
		public string Comment { get; set; }
		
		[DataMember(Name = "orderSum")]
		public decimal OrderSum { get; set;  }
		
		[DataMember(Name = "address")]
		public DeliveryAddress Address { get; set; }
		
		[DataMember(Name = "deliveryDate")]
		public string DeliveryDate { get; set; }

		[DataMember(Name = "deliveryNumber")]
		public string DeliveryNumber { get; set; }

		[DataMember(Name = "customer", IsRequired = false)]
		public Customer Customer { get; set; }

		[DataMember(Name = "customerName", IsRequired = false)]
		public string CustomerName { get; set; }

		[DataMember(Name = "revision")]
		public int Revision { get; set; }

		[DataMember(Name = "problem")]
		public DeliveryProblemDto Problem { get; set; }

		[DataMember(Name = "deliveryTerminal", IsRequired = false)]
		public DeliveryTerminalDto DeliveryTerminal { get; set; }
		
		/// <summary>
		/// Kept as a string, like the delivery date, so no time parsing happens here; it stays null
		/// when absent.
		/// </summary>
		[DataMember(Name = "cancelTime", IsRequired = false)]
		public string CancelTime { get; set; }
		
		[DataMember(Name = "deliveryOperator", IsRequired = false)]
		public string DeliveryOperator { get; set; }

		/// <summary>
		/// Nullable, so null means no route position, distinct from position 0.
		/// </summary>
		[DataMember(Name = "indexInCourierRoute")]
		public int? IndexInCourierRoute { get; set; }

		[DataMember(Name = "items", IsRequired = false)]
		public List<MobileDeliveryOrderItemDto> Items { get; set; }

		[DataMember(Name = "paymentItems", IsRequired = false)]
		public List<DeliveryPaymentItem> PaymentItems { get; set; }

		/// <summary>
		/// A plain decimal that reads as 0 when absent; DeliveryDiscount has its own
		/// discountOrIncreaseSum, and nothing here keeps the two in step.
		/// </summary>
		[DataMember(Name = "discountOrIncreaseSum", IsRequired = false)]
		public decimal DiscountOrIncreaseSum { get; set; }
		
		[DataMember(Name = "deliveryDiscount", IsRequired = false)]
		public MobileDeliveryDiscountDto DeliveryDiscount { get; set; }

		[DataMember(Name = "orderLocationInfo", IsRequired = false)]
		public CoordinatesInfo OrderLocationInfo { get; set; }
	}
}
