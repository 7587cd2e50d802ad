/*
 * Describes one service contract line: the product, its quantity and order limits, the price,
 * licence type and status, and three dates kept as strings. No member is marked required, so
 * either serializer may leave any of them out.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.ApplicationMarket
{
	[DataContract]
	[ProtoContract]
	public class ServiceContractItem
	{
		/// <summary>
		/// Without IsRequired, a missing Id reads back as the empty Guid.
		/// </summary>
		[DataMember]
		[ProtoMember(1)]
		public Guid Id { get; set; }

		[DataMember]
		[ProtoMember(2)]
		public string ProductName { get; set; }

		/// <summary>
		/// Quantity and order limits are decimals, so fractional amounts are allowed.
		/// </summary>
		[DataMember]
		[ProtoMember(3)]
		public decimal ProductQuantity { get; set; }

		[DataMember]
		[ProtoMember(4)]
		public decimal ProductMinOrderCount { get; set; }

		/// <summary>
		/// Nullable, so leaving it out on the wire gives null rather than zero.
		/// </summary>
		[DataMember]
		[ProtoMember(5)]
		public decimal? ProductMaxOrderCount { get; set; }

		[DataMember]
		[ProtoMember(6)]
		public decimal ProductPrice { get; set; }

		[DataMember]
		[ProtoMember(7)]
		public ProductLicenseType ProductLicenseType { get; set; }

		[DataMember]
		[ProtoMember(8)]
		public ServiceContractStatus Status { get; set; }

		/// <summary>
		/// Dates travel as plain strings, so their format depends entirely on the code that fills
		/// them.
		/// </summary>
		[DataMember]
		[ProtoMember(9)]
		public string StartDate { get; set; }

		[DataMember]
		[ProtoMember(10)]
		public string EndDate { get; set; }

		[DataMember]
		[ProtoMember(11)]
		public string DueDate { get; set; }
	}
}
