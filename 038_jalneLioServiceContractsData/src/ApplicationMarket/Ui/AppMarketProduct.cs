/*
 * Describes a product listed in the application market: an optional id, text and logo, a deleted
 * flag, two CRM numeric ids, and free and hide-price flags. Every member is required on both wire
 * formats.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.ApplicationMarket.Ui
{
	[DataContract]
	[ProtoContract]
	public class AppMarketProduct
    {
		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
        public Guid? Id { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
        public string Name { get; set; }

		/// <summary>
		/// Virtual, so a subclass may override how the description is read or stored; the
		/// serializer still uses tag 3.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(3, IsRequired = true)]
        public virtual string Description { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(4, IsRequired = true)]
        public string LogoUrl { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(5, IsRequired = true)]
        public bool IsDeleted { get; set; }

		/// <summary>
		/// CRM ids are 64-bit numbers, unlike the Guid id above.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(6, IsRequired = true)]
        public long CrmProductId { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(7, IsRequired = true)]
        public long CrmPriceBookId { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(8, IsRequired = true)]
		public bool IsFree { get; set; }

		/// <summary>
		/// Kept apart from IsFree, so both flags can be set in any mix.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(9, IsRequired = true)]
		public bool HidePrice { get; set; }
	}
}
