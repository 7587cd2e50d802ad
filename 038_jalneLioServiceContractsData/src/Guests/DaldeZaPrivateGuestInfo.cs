/*
 * Carries one guest's personal record in two wire formats. DataContract serialization uses the
 * public properties under their DataMember names, while protobuf-net uses the numbered ProtoMember
 * tags. Each date travels over protobuf as a private GrpcDateTime field. Code and DataContract see
 * that date as a nullable DateTime property that converts on every get and set. Name and ToString
 * build display text from the name parts and GuestId, and neither is serialized.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.CommonGrpc.Data;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
	[DataContract]
	[ProtoContract]
	public class DaldeZaPrivateGuestInfo
	{
		/// <summary>
		/// Phone is one of four members marked required in both formats. The others are
		/// ConsentStatus, Anonymized and IsDeleted.
		/// </summary>
		[DataMember(IsRequired = true, Name = "phone")]
		[ProtoMember(1, IsRequired = true)]
		public string Phone { get; set; }

		[DataMember(IsRequired = false, Name = "firstName")]
		[ProtoMember(2, IsRequired = false)]
		public string FirstName { get; set; }

		[DataMember(IsRequired = false, Name = "middleName")]
		[ProtoMember(3, IsRequired = false)]
		public string MiddleName { get; set; }

		[DataMember(IsRequired = false, Name = "lastName")]
		[ProtoMember(4, IsRequired = false)]
		public string LastName { get; set; }

		/// <summary>
		/// This field is the protobuf-only store for Birthday. DataContract ignores the field and
		/// protobuf ignores the property, so each format carries the date exactly once.
		/// </summary>
		[IgnoreDataMember]
		[ProtoMember(5)]
		private GrpcDateTime birthdayValue;

		[DataMember(IsRequired = false, Name = "birthday")]
		[ProtoIgnore]
		public DateTime? Birthday
		{
			// A null field reads as null, and assigning null clears the field, so an absent tag 5
			// and a null Birthday are the same state.
			get => birthdayValue?.ToDateTime();
			set => birthdayValue = value.HasValue ? (GrpcDateTime)value.Value : null;
		}

		[DataMember(IsRequired = false, Name = "sex")]
		[ProtoMember(6, IsRequired = false)]
		public Sex Sex { get; set; }

		[DataMember(IsRequired = true, Name = "consentStatus")]
		[ProtoMember(7, IsRequired = true)]
		public PersonalDataConsentStatus ConsentStatus { get; set; }

		[DataMember(IsRequired = true, Name = "anonymized")]
		[ProtoMember(8, IsRequired = true)]
		public bool Anonymized { get; set; }

		[DataMember(IsRequired = false, Name = "email")]
		[ProtoMember(9, IsRequired = false)]
		public string Email { get; set; }

		[DataMember(IsRequired = false, Name = "referrer")]
		[ProtoMember(10, IsRequired = false)]
		public string Referrer { get; set; }

		[DataMember(IsRequired = false, Name = "referrerId")]
		[ProtoMember(11, IsRequired = false)]
		public Guid? ReferrerId { get; set; }

		[DataMember(IsRequired = false, Name = "comment")]
		[ProtoMember(12, IsRequired = false)]
		public string Comment { get; set; }

		[DataMember(IsRequired = false, Name = "guestId")]
		[ProtoMember(13, IsRequired = false)]
		public Guid? GuestId { get; set; }

		[DataMember(IsRequired = true, Name = "isDeleted")]
		[ProtoMember(14, IsRequired = true)]
		public bool IsDeleted { get; set; }

		[DataMember(IsRequired = false, Name = "magnetCardTrack")]
		[ProtoMember(15, IsRequired = false)]
		public string MagnetCardTrack { get; set; }

		[DataMember(IsRequired = false, Name = "magnetCardNumber")]
		[ProtoMember(16, IsRequired = false)]
		public string MagnetCardNumber { get; set; }

		[DataMember(IsRequired = false, Name = "corporateNutritionOrganizationId")]
		[ProtoMember(17, IsRequired = false)]
		public Guid? CorporateNutritionOrganizationId { get; set; }

		[DataMember(IsRequired = false, Name = "shouldReceivePromoActionsInfo")]
		[ProtoMember(18, IsRequired = false)]
		public bool? ShouldReceivePromoActionsInfo { get; set; }

		[DataMember(IsRequired = false, Name = "employeeNumber")]
		[ProtoMember(19, IsRequired = false)]
		public string EmployeeNumber { get; set; }

		[DataMember(IsRequired = false, Name = "userData")]
		[ProtoMember(20, IsRequired = false)]
		public string UserData { get; set; }

		/// <summary>
		/// From here on most DataMembers omit Name, so their DataContract names are the PascalCase
		/// property names rather than the camelCase names used above. Changing either form changes
		/// the wire contract.
		/// </summary>
		[DataMember(IsRequired = false)]
		[ProtoMember(21, IsRequired = false)]
		public bool? ShouldReceiveLoyaltyInfo { get; set; }

		[DataMember(IsRequired = false)]
		[ProtoMember(22, IsRequired = false)]
		public bool? ShouldReceiveOrderStatusInfo { get; set; }

		/// <summary>
		/// Tags 23 to 26 hold the consent and processing bounds. Each uses the same pairing as
		/// birthdayValue: a private protobuf field and a converting DateTime? property.
		/// </summary>
		[IgnoreDataMember]
		[ProtoMember(23)]
		private GrpcDateTime personalDataConsentFromValue;

		[DataMember(IsRequired = false)]
		[ProtoIgnore]
		public DateTime? PersonalDataConsentFrom
		{
			get => personalDataConsentFromValue?.ToDateTime();
			set => personalDataConsentFromValue = value.HasValue ? (GrpcDateTime)value.Value : null;
		}

		[IgnoreDataMember]
		[ProtoMember(24)]
		private GrpcDateTime personalDataConsentToValue;

		[DataMember(IsRequired = false)]
		[ProtoIgnore]
		public DateTime? PersonalDataConsentTo
		{
			get => personalDataConsentToValue?.ToDateTime();
			set => personalDataConsentToValue = value.HasValue ? (GrpcDateTime)value.Value : null;
		}

		[IgnoreDataMember]
		[ProtoMember(25)]
		private GrpcDateTime personalDataProcessingFromValue;

		[DataMember(IsRequired = false)]
		[ProtoIgnore]
		public DateTime? PersonalDataProcessingFrom
		{
			get => personalDataProcessingFromValue?.ToDateTime();
			set => personalDataProcessingFromValue = value.HasValue ? (GrpcDateTime)value.Value : null;
		}

		[IgnoreDataMember]
		[ProtoMember(26)]
		private GrpcDateTime personalDataProcessingToValue;

		[DataMember(IsRequired = false)]
		[ProtoIgnore]
		public DateTime? PersonalDataProcessingTo
		{
			get => personalDataProcessingToValue?.ToDateTime();
			set => personalDataProcessingToValue = value.HasValue ? (GrpcDateTime)value.Value : null;
		}

		/// <summary>
		/// This is a plain bool, not a nullable one, so an unset value and false look the same on
		/// the wire.
		/// </summary>
		[DataMember(IsRequired = false)]
		[ProtoMember(27, IsRequired = false)]
		public bool IsDelivery { get ; set; }

		[DataMember(IsRequired = false)]
		[ProtoMember(28, IsRequired = false)]
		public SourceOfChange RegistrationSource { get; set; }

		/// <summary>
		/// Unlike the other date fields, this one has no Value suffix. Protobuf peers depend only
		/// on its tag 29.
		/// </summary>
		[IgnoreDataMember]
		[ProtoMember(29)]
		private GrpcDateTime whenCreated;

		[DataMember(IsRequired = false)]
		[ProtoIgnore]
		public DateTime? WhenCreated
		{
			get => whenCreated?.ToDateTime();
			set => whenCreated = value.HasValue ? (GrpcDateTime)value.Value : null;
		}

		[DataMember(IsRequired = false)]
		[ProtoMember(30, IsRequired = false)]
		public string RegistrationSourceInfo { get; set; }

		[DataMember(IsRequired = false)]
		[ProtoMember(31, IsRequired = false)]
		public string RegistrationOrganizationInfo { get; set; }

		/// <summary>
		/// Name is not serialized, since it has neither DataMember nor ProtoMember. Null parts
		/// concatenate as empty strings but the separators stay: LastName "L", FirstName "F" and
		/// MiddleName null give "L F ".
		/// </summary>
		public string Name => LastName + " " + FirstName + " " + MiddleName;

		/// <summary>
		/// A null GuestId interpolates as empty text. For example, Name "L F M" with no GuestId
		/// prints "L F M ()".
		/// </summary>
		public override string ToString()
		{
			return $"{Name} ({GuestId})";
		}
	}
}
