/*
 * Describes one product in an organization's list: its ids, name, logo, whether it is enabled, the
 * licence count, the licence type, and an optional access-change source. Members use their
 * property names on the data contract side and tags 1 to 8 on protobuf.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.ApplicationMarket
{
	[DataContract]
	[ProtoContract]
	public class ProductListItem
	{
		/// <summary>
		/// No Name is given, so the data contract uses the property name as it stands.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public Guid OrganizationId { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public Guid ProductId { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(3, IsRequired = true)]
		public string Name { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(4, IsRequired = true)]
		public string LogoUrl { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(5, IsRequired = true)]
		public bool IsEnabled { get; set; }

		/// <summary>
		/// A plain int with no range check, so nothing here stops a negative count.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(6, IsRequired = true)]
		public int AvailableLisencesCount { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(7, IsRequired = true)]
		public ProductLicenseType ProductLicenseType { get; set; }

		/// <summary>
		/// Both contracts treat this differently: the data contract requires the member (even if
		/// null), while protobuf may leave tag 8 out, and a missing tag reads as null.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(8, IsRequired = false)]
		public AccessRightChangeSource? AccessRightChangeSource { get; set; }
	}
}
