/*
 * Describes a CRM product: an optional Guid id, CRM and price book numeric ids, a name, a price,
 * order count limits, a licence type and a deleted flag. Every member is required in both
 * contracts.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.ApplicationMarket.Ui
{
	[DataContract]
	[ProtoContract]
	public class CrmProduct
    {
		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public Guid? Id { get; set; }

		/// <summary>
		/// Keeps both a CRM number and the Guid Id above, so an item can be looked up either way.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
        public long CrmId { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(3, IsRequired = true)]
		public long PriceBookId { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(4, IsRequired = true)]
        public string Name { get; set; }

		/// <summary>
		/// Price and order counts use decimal, so cents and fractional counts are kept exactly.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(5, IsRequired = true)]
        public decimal Price { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(6, IsRequired = true)]
        public decimal MinOrderCount { get; set; }

		/// <summary>
		/// Nullable, so there may be no upper count; ServiceContractItem carries its maximum the
		/// same way.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(7, IsRequired = true)]
        public decimal? MaxOrderCount { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(8, IsRequired = true)]
		public ProductLicenseType LicenseType { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(9, IsRequired = true)]
		public bool IsDeleted { get; set; }
	}
}
