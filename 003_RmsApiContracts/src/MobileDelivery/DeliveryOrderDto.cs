/*
 * Contract describing one delivery order: its address, customer, items, payment items, problem
 * state, terminal and location, alongside id, status, sum, number, revision and route position.
 * All setters are private, so values come from the constructor or from deserialization. Money uses
 * decimal, while the delivery date stays a string whose format nothing here checks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDelivery
{
	[DataContract]
	public class DeliveryOrderDto
	{
		/// <summary>
		/// Assigns every parameter to its property without validation, so null lists, address,
		/// customer or problem are stored as given.
		/// </summary>
		public DeliveryOrderDto(
			DeliveryAddress address,
			string comment,
			Customer customer,
			string deliveryDate,
			int revision,
			Guid deliveryId,
			string deliveryNumber,
			int? indexInCourierRoute,
			List<MobileDeliveryOrderItemDto> items,
			CoordinatesInfo orderLocationInfo,
			decimal orderSum,
			List<DeliveryPaymentItem> paymentItems,
			string phoneNumber,
			string deliveryStatus,
			DeliveryProblemDto problem,
			DeliveryTerminalDto deliveryTerminal)
		{
			Address = address;
			Comment = comment;
			Customer = customer;
			DeliveryDate = deliveryDate;
			Revision = revision;
			DeliveryId = deliveryId;
			DeliveryNumber = deliveryNumber;
			DeliveryStatus = deliveryStatus;
			Problem = problem;
			DeliveryTerminal = deliveryTerminal;
			IndexInCourierRoute = indexInCourierRoute;
			Items = items;
			OrderLocationInfo = orderLocationInfo;
			OrderSum = orderSum;
			PaymentItems = paymentItems;
			PhoneNumber = phoneNumber;
		}

		/// <summary>
		/// Non-nullable and not marked required, so a payload lacking it reads as Guid.Empty.
		/// </summary>
		[DataMember(Name = "deliveryId")]
		public Guid DeliveryId { get; private set; }

		[DataMember(Name = "deliveryStatus", IsRequired = false)]
		public string DeliveryStatus { get; private set; }

		[DataMember(Name = "phoneNumber", IsRequired = false)]
		public string PhoneNumber { get; private set; }

		[DataMember(Name = "comment", IsRequired = false)]
		public string Comment { get; private set; }

		[DataMember(Name = "orderSum")]
		public decimal OrderSum { get; private set; }

		[DataMember(Name = "address")]
		public DeliveryAddress Address { get; private set; }

		/// <summary>
		/// Kept as a string, so no date parsing or time zone handling happens in this contract.
		/// </summary>
		[DataMember(Name = "deliveryDate")]
		public string DeliveryDate { get; private set; }

		[DataMember(Name = "deliveryNumber")]
		public string DeliveryNumber { get; private set; }

		[DataMember(Name = "customer", IsRequired = false)]
		public Customer Customer { get; private set; }

		/// <summary>
		/// Has no constructor parameter, so on an instance built through the constructor it stays
		/// null; it gets a value only through deserialization.
		/// </summary>
		[DataMember(Name = "customerName", IsRequired = false)]
		public string CustomerName { get; private set; }

		[DataMember(Name = "revision")]
		public int Revision { get; private set; }

		[DataMember(Name = "problem")]
		public DeliveryProblemDto Problem { get; private set; }

		[DataMember(Name = "deliveryTerminal", IsRequired = false)]
		public DeliveryTerminalDto DeliveryTerminal { get;  private set; }

		/// <summary>
		/// Nullable, so a missing route position is null, unlike the plain int in
		/// UpdateDeliveryOrderDto where it would read as 0.
		/// </summary>
		[DataMember(Name = "indexInCourierRoute")]
		public int? IndexInCourierRoute { get; private set; }

		/// <summary>
		/// Items and payment items are optional lists; when a payload omits them the property is
		/// null, not an empty list, so readers must check for null before iterating.
		/// </summary>
		[DataMember(Name = "items", IsRequired = false)]
		public List<MobileDeliveryOrderItemDto> Items { get; private set; }

		[DataMember(Name = "paymentItems", IsRequired = false)]
		public List<DeliveryPaymentItem> PaymentItems { get; private set;  }

		[DataMember(Name = "orderLocationInfo", IsRequired = false)]
		public CoordinatesInfo OrderLocationInfo { get; private set; }
	}
}
