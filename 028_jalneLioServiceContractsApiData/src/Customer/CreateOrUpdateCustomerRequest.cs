/*
 * Request body for creating or updating a customer record: identity, card, name parts, contact,
 * consent and mailing flags, referrer, free-form user data, a deletion flag, an employee id and a
 * comment. The public constructor copies each of its nineteen arguments into the matching
 * property. The private parameterless constructor can be reached only through reflection. Nothing
 * here validates a value: the birthday stays a raw string, and the user data length is not
 * checked, unlike in CustomerForImport.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Front.Data;

namespace jalneLio.Service.Contracts.Api.Data.Customer
{
	[DataContract]
    public class CreateOrUpdateCustomerRequest
    {
        private CreateOrUpdateCustomerRequest() {}

		public CreateOrUpdateCustomerRequest(
			Guid? id,
			string phone,
			string cardTrack,
			string cardNumber,
			string name,
			string middleName,
			string surName,
			string birthday,
			string email,
			JalneLioUserSex? sex,
			PersonalDataConsentStatus consentStatus,
			bool? shouldReceiveLoyaltyInfo,
			bool? shouldReceivePromoActionsInfo,
			string referrerId,
			string userData,
			bool? isDeleted,
			string employeeId,
			string comment,
			bool nullifyEmptyFields)
		{
			Id = id;
			Phone = phone;
			CardTrack = cardTrack;
			CardNumber = cardNumber;
			Name = name;
			MiddleName = middleName;
			SurName = surName;
			Birthday = birthday;
			Email = email;
			Sex = sex;
			ConsentStatus = consentStatus;
			ShouldReceiveLoyaltyInfo = shouldReceiveLoyaltyInfo;
			ShouldReceivePromoActionsInfo = shouldReceivePromoActionsInfo;
			ReferrerId = referrerId;
			UserData = userData;
			IsDeleted = isDeleted;
			EmployeeId = employeeId;
			Comment = comment;
			NullifyEmptyFields = nullifyEmptyFields;
		}

        /// <summary>
        /// The id is nullable, so a request can leave it out; a missing id deserializes to null.
        /// </summary>
        [DataMember(Name = "id")]
        public Guid? Id { get; set; }

        [DataMember(Name = "phone")]
        public string Phone { get; set; }

        [DataMember(Name = "cardTrack")]
        public string CardTrack { get; set; }

        [DataMember(Name = "cardNumber")]
        public string CardNumber { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "middleName")]
        public string MiddleName { get; set; }

        [DataMember(Name = "surName")]
        public string SurName { get; set; }

        // В БД мы не храним время, так как нет смысла его хранить.
        // Чтоб ничего не сдвигать при передаче, будем ожидать один формат - "yyyy-MM-dd"
        [DataMember(Name = "birthday")]
        public string Birthday { get; set; }

        [DataMember(Name = "email")]
        public string Email { get; set; }
        
        [DataMember(Name = "sex")]
        public JalneLioUserSex? Sex { get; set; }

        /// <summary>
        /// This member is not nullable, unlike Sex, so a missing consentStatus deserializes to the
        /// enum's zero value rather than to null.
        /// </summary>
        [DataMember(Name = "consentStatus")]
        public PersonalDataConsentStatus ConsentStatus { get; set; }

        /// <summary>
        /// The flags are nullable, so a missing value deserializes to null, which stays distinct
        /// from an explicit false.
        /// </summary>
        [DataMember(Name = "shouldReceiveLoyaltyInfo")]
        public bool? ShouldReceiveLoyaltyInfo { get; set; }

        [DataMember(Name = "shouldReceivePromoActionsInfo")]
        public bool? ShouldReceivePromoActionsInfo { get; set; }

	    [DataMember(Name = "referrerId")]
	    public string ReferrerId { get; set; }

        [DataMember(Name = "userData")]
        public string UserData { get; set; } // length must be below CommonConstants.LongStringColumnMaxLength

	    /// <summary>
	    /// This flag is nullable here, while CustomerForImport uses a plain bool for the same flag.
	    /// </summary>
	    [DataMember(Name = "isDeleted")]
	    public bool? IsDeleted { get; set; }

	    [DataMember(Name = "employeeId")]
	    public string EmployeeId { get; set; }

	    [DataMember(Name = "comment")]
	    public string Comment { get; set; }

	    /// <summary>
	    /// Указывает, нужно ли обнулять поля, передающиеся с пустым значением
	    /// </summary>
	    [DataMember(Name = "nullifyEmptyFields")]
	    public bool NullifyEmptyFields { get; set; }
    }
}
