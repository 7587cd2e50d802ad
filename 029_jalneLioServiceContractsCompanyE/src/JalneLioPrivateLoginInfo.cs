/*
 * Holds one person's private login profile for company export: identity and contact strings,
 * consent and processing periods, mailing preferences, anonymization and deletion flags, and Guid
 * links to other records. Export code reads it generically, taking names from propertyNames,
 * declared types from PropertyTypes and boxed values from GetPropertyValue, which maps each name
 * to one property. Id and Revision are inherited from CompanyExportDataContract and everything
 * else is declared below, so adding a member means updating the array, the dictionary and the
 * switch together.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

using jalneLio.Common.Enums;

using jalneLio.Service.Contracts.Data.Guests;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class JalneLioPrivateLoginInfo : jalneLio.Service.Contracts.Data.CompanyExportDataContract
	{
		/// <summary>
		/// This order is the one name-driven readers see. DataContractSerializer ignores it and
		/// writes members that have no Order setting alphabetically, with base class members first.
		/// </summary>
		private static readonly string[] propertyNames = new string[] { "Id", "Revision", "LastModifiedHash", "CompanyId", "LoginEntryId", "ReferrerId", "FirstName", "MiddleName", "LastName", "Birthday", "Sex", "Email", "Comment", "Phone", "ExternalId", "ShouldReceiveLoyaltyInfo", "ShouldReceivePromoActionsInfo", "ShouldReceiveOrderStatusInfo", "PersonalDataConsentFrom", "PersonalDataConsentTo", "PersonalDataProcessingFrom", "PersonalDataProcessingTo", "IsAnonymous", "ConsentStatus", "Anonymized", "WhenRegistered", "NickName", "FavouriteDish", "UserData", "CultureName", "Password", "IsDeleted", "WhenDeleted", "SpecificLoginInfoId" };
		/// <summary>
		/// Several entries are nullable (Guid?, DateTime?, bool?). GetPropertyValue boxes a set
		/// nullable as its underlying type, so this table is the only place that nullability shows.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type> { { "Id", typeof(Guid) }, { "Revision", typeof(long) }, { "LastModifiedHash", typeof(int) }, { "CompanyId", typeof(short) }, { "LoginEntryId", typeof(Guid) }, { "ReferrerId", typeof(Guid?) }, { "FirstName", typeof(string) }, { "MiddleName", typeof(string) }, { "LastName", typeof(string) }, { "Birthday", typeof(DateTime?) }, { "Sex", typeof(Sex) }, { "Email", typeof(string) }, { "Comment", typeof(string) }, { "Phone", typeof(string) }, { "ExternalId", typeof(Guid?) }, { "ShouldReceiveLoyaltyInfo", typeof(bool?) }, { "ShouldReceivePromoActionsInfo", typeof(bool?) }, { "ShouldReceiveOrderStatusInfo", typeof(bool?) }, { "PersonalDataConsentFrom", typeof(DateTime?) }, { "PersonalDataConsentTo", typeof(DateTime?) }, { "PersonalDataProcessingFrom", typeof(DateTime?) }, { "PersonalDataProcessingTo", typeof(DateTime?) }, { "IsAnonymous", typeof(bool) }, { "ConsentStatus", typeof(PersonalDataConsentStatus) }, { "Anonymized", typeof(bool) }, { "WhenRegistered", typeof(DateTime) }, { "NickName", typeof(string) }, { "FavouriteDish", typeof(string) }, { "UserData", typeof(string) }, { "CultureName", typeof(string) }, { "Password", typeof(string) }, { "IsDeleted", typeof(bool) }, { "WhenDeleted", typeof(DateTime?) }, { "SpecificLoginInfoId", typeof(Guid) } };

		[DataMember]
		public int LastModifiedHash { get; set; }

		[DataMember]
		public short CompanyId { get; set; }

		[DataMember]
		public Guid LoginEntryId { get; set; }

		[DataMember]
		public Guid? ReferrerId { get; set; }

		[DataMember]
		public string FirstName { get; set; }

		[DataMember]
		public string MiddleName { get; set; }

		[DataMember]
		public string LastName { get; set; }

		[DataMember]
		public DateTime? Birthday { get; set; }

		/// <summary>
		/// The property named Sex has type Sex: typeof(Sex) in the table names the type, and the
		/// case "Sex" returns the property value boxed as that enum.
		/// </summary>
		[DataMember]
		public Sex Sex { get; set; }

		[DataMember]
		public string Email { get; set; }

		[DataMember]
		public string Comment { get; set; }

		[DataMember]
		public string Phone { get; set; }

		[DataMember]
		public Guid? ExternalId { get; set; }

		/// <summary>
		/// The three Should... flags are bool?, so each one can be true, false or null, and null is
		/// a separate value from false.
		/// </summary>
		[DataMember]
		public bool? ShouldReceiveLoyaltyInfo { get; set; }

		[DataMember]
		public bool? ShouldReceivePromoActionsInfo { get; set; }

		[DataMember]
		public bool? ShouldReceiveOrderStatusInfo { get; set; }

		/// <summary>
		/// Each bound of the consent and processing periods is set separately and may be null on
		/// its own.
		/// </summary>
		[DataMember]
		public DateTime? PersonalDataConsentFrom { get; set; }

		[DataMember]
		public DateTime? PersonalDataConsentTo { get; set; }

		[DataMember]
		public DateTime? PersonalDataProcessingFrom { get; set; }

		[DataMember]
		public DateTime? PersonalDataProcessingTo { get; set; }

		/// <summary>
		/// IsAnonymous, Anonymized and ConsentStatus are stored separately; this class does not
		/// derive one from another.
		/// </summary>
		[DataMember]
		public bool IsAnonymous { get; set; }

		[DataMember]
		public PersonalDataConsentStatus ConsentStatus { get; set; }

		[DataMember]
		public bool Anonymized { get; set; }

		/// <summary>
		/// Not nullable, unlike WhenDeleted, so an instance that was never assigned a value reports
		/// DateTime.MinValue.
		/// </summary>
		[DataMember]
		public DateTime WhenRegistered { get; set; }

		[DataMember]
		public string NickName { get; set; }

		[DataMember]
		public string FavouriteDish { get; set; }

		[DataMember]
		public string UserData { get; set; }

		[DataMember]
		public string CultureName { get; set; }

		[DataMember]
		public string Password { get; set; }

		/// <summary>
		/// IsDeleted and WhenDeleted are independent members; neither setter updates the other.
		/// </summary>
		[DataMember]
		public bool IsDeleted { get; set; }

		[DataMember]
		public DateTime? WhenDeleted { get; set; }

		/// <summary>
		/// A non-nullable Guid here, while JalneLioOrder declares its SpecificLoginInfoId as Guid?;
		/// an unset value reads as Guid.Empty.
		/// </summary>
		[DataMember]
		public Guid SpecificLoginInfoId { get; set; }

		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
				case "Id":
					return Id;
				case "Revision":
					return Revision;
				case "LastModifiedHash":
					return LastModifiedHash;
				case "CompanyId":
					return CompanyId;
				case "LoginEntryId":
					return LoginEntryId;
				case "ReferrerId":
					return ReferrerId;
				case "FirstName":
					return FirstName;
				case "MiddleName":
					return MiddleName;
				case "LastName":
					return LastName;
				case "Birthday":
					return Birthday;
				case "Sex":
					return Sex;
				case "Email":
					return Email;
				case "Comment":
					return Comment;
				case "Phone":
					return Phone;
				case "ExternalId":
					return ExternalId;
				case "ShouldReceiveLoyaltyInfo":
					return ShouldReceiveLoyaltyInfo;
				case "ShouldReceivePromoActionsInfo":
					return ShouldReceivePromoActionsInfo;
				case "ShouldReceiveOrderStatusInfo":
					return ShouldReceiveOrderStatusInfo;
				case "PersonalDataConsentFrom":
					return PersonalDataConsentFrom;
				case "PersonalDataConsentTo":
					return PersonalDataConsentTo;
				case "PersonalDataProcessingFrom":
					return PersonalDataProcessingFrom;
				case "PersonalDataProcessingTo":
					return PersonalDataProcessingTo;
				case "IsAnonymous":
					return IsAnonymous;
				case "ConsentStatus":
					return ConsentStatus;
				case "Anonymized":
					return Anonymized;
				case "WhenRegistered":
					return WhenRegistered;
				case "NickName":
					return NickName;
				case "FavouriteDish":
					return FavouriteDish;
				case "UserData":
					return UserData;
				case "CultureName":
					return CultureName;
				case "Password":
					return Password;
				case "IsDeleted":
					return IsDeleted;
				case "WhenDeleted":
					return WhenDeleted;
				case "SpecificLoginInfoId":
					return SpecificLoginInfoId;
			}
			// Any name outside the switch, a null name included, ends here, with the name and the
			// runtime type name in the message.
			throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + this.GetType().Name + " contract.");
		}

		public override string[] GetPropertyNames()
		{
			// Returns the shared static array itself on each call.
			return propertyNames;
		}

		public override IReadOnlyDictionary<string, Type> GetPropertyTypes()
		{
			return PropertyTypes;
		}
	}
}
