/*
 * Request holding a person's organization, name, birthday, sex, contact details and promo flag for
 * a virtual card, in both formats. Unlike the other request classes here, its parameterless
 * constructor is public and Id has a public setter, so Id is filled in after construction.
 * Birthday is kept directly as GrpcDateTime, converted once in the constructor.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.CommonGrpc.Data;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
	[DataContract]
	[ProtoContract]
	public class VirtualCardRequest
	{
		/// <summary>
		/// Protobuf-net skips writing a value equal to DefaultValue and leaves the constructed
		/// value when the tag is missing. Both the attribute and the initializer say true, so an
		/// absent tag 10 reads as true.
		/// </summary>
		[DataMember(IsRequired = false)]
		[ProtoMember(10, IsRequired = false)]
		[DefaultValue(true)]
		public bool SendConfirmation { get; set; } = true;

		public VirtualCardRequest()
		{
		}

		public VirtualCardRequest(Guid organizationId, string lastName, string firstName, DateTime? birthday,  Sex sex, string phone, string email, bool shouldReceivePromoActionsInfo)
		{
			OrganizationId = organizationId;
			LastName = lastName;
			FirstName = firstName;
			// A null birthday leaves Birthday null; otherwise the DateTime goes through the
			// explicit GrpcDateTime conversion.
			Birthday = birthday.HasValue ? (GrpcDateTime)birthday.Value : null;
			Sex = sex;
			Phone = phone;
			Email = email;
			ShouldReceivePromoActionsInfo = shouldReceivePromoActionsInfo;
		}
		
		/// <summary>
		/// Chains to the eight-argument constructor first, then replaces SendConfirmation's true
		/// default with the given value.
		/// </summary>
		public VirtualCardRequest(Guid organizationId, string lastName, string firstName, DateTime? birthday,  Sex sex, string phone, string email, bool shouldReceivePromoActionsInfo, bool sendConfirmation)
			: this(organizationId, lastName, firstName, birthday, sex, phone, email, shouldReceivePromoActionsInfo)
		{
			SendConfirmation = sendConfirmation;
		}

		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public Guid? Id { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public Guid OrganizationId { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(3, IsRequired = true)]
		public string LastName { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(4, IsRequired = true)]
		public string FirstName { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(5, IsRequired = true)]
		public GrpcDateTime Birthday { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(6, IsRequired = true)]
		public Sex Sex { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(7, IsRequired = true)]
		public string Phone { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(8, IsRequired = true)]
		public string Email { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(9, IsRequired = true)]
		public bool ShouldReceivePromoActionsInfo { get; private set; }
	}
}
