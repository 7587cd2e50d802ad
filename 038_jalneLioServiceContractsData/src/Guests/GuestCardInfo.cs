/*
 * Describes one magnetic card record for both DataContract and protobuf: id, track, number,
 * expiry, card type, activation flag and owning organization. All nine members are marked
 * required. The expiry is stored for protobuf in a private GrpcDateTime field and exposed as a
 * nullable DateTime that converts on each access.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.CommonGrpc.Data;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
	[DataContract]
	[ProtoContract]
	public class GuestCardInfo
	{
		[DataMember(IsRequired = true, Name = "id")]
		[ProtoMember(1, IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(IsRequired = true, Name = "track")]
		[ProtoMember(2, IsRequired = true)]
		public string Track { get; set; }

		[DataMember(IsRequired = true, Name = "number")]
		[ProtoMember(3, IsRequired = true)]
		public string Number { get; set; }

		[IgnoreDataMember]
		[ProtoMember(4, IsRequired = true)]
		private GrpcDateTime validToDate;

		[DataMember(IsRequired = true, Name = "validToDate")]
		[ProtoIgnore]
		public DateTime? ValidToDate
		{
			// A null field reads as null, and assigning null clears the field.
			get => validToDate?.ToDateTime();
			set => validToDate = value.HasValue ? (GrpcDateTime)value.Value : null;
		}

		[DataMember(IsRequired = true, Name = "type")]
		[ProtoMember(5, IsRequired = true)]
		public MagnetCardType Type { get; set; }

		[DataMember(IsRequired = true, Name = "isActivated")]
		[ProtoMember(6, IsRequired = true)]
		public bool IsActivated { get; set; }

		/// <summary>
		/// The DataContract name is the exact string "organizationOrNetwordId", not derived from
		/// the property name. DataContract peers must use that spelling.
		/// </summary>
		[DataMember(IsRequired = true, Name = "organizationOrNetwordId")]
		[ProtoMember(7, IsRequired = true)]
		public Guid OrganizationOrNetworkId { get; set; }

		[DataMember(IsRequired = true, Name = "networkId")]
		[ProtoMember(8, IsRequired = true)]
		public string NetworkId { get; set; }

		[DataMember(IsRequired = true, Name = "organizationName")]
		[ProtoMember(9, IsRequired = true)]
		public string OrganizationName { get; set; }
	}
}
