/*
 * Mutable data contract with one guest's personal data, consent state, card, delivery and
 * notification preferences. Members from Phone to UserData carry explicit camelCase wire names,
 * while the later ones serialize under their property names. Only phone, consent status,
 * anonymized and isDeleted are required. Name and ToString derive text from the stored fields and
 * are not data members.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Common.Data;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class DaldeZaPrivateGuestInfo
    {
        [DataMember(IsRequired = true, Name = "phone")]
        public string Phone { get; set; }

        [DataMember(IsRequired = false, Name = "firstName")]
        public string FirstName { get; set; }

        [DataMember(IsRequired = false, Name = "middleName")]
        public string MiddleName { get; set; }

        [DataMember(IsRequired = false, Name = "lastName")]
        public string LastName { get; set; }

        [DataMember(IsRequired = false, Name = "birthday")]
        public DateTime? Birthday { get; set; }

        [DataMember(IsRequired = false, Name = "sex")]
        public Sex Sex { get; set; }

        [DataMember(IsRequired = true, Name = "consentStatus")]
        public PersonalDataConsentStatus ConsentStatus { get; set; }

        [DataMember(IsRequired = true, Name = "anonymized")]
        public bool Anonymized { get; set; }

        [DataMember(IsRequired = false, Name = "email")]
        public string Email { get; set; }

        [DataMember(IsRequired = false, Name = "referrer")]
        public string Referrer { get; set; }

        [DataMember(IsRequired = false, Name = "referrerId")]
        public Guid? ReferrerId { get; set; }

        [DataMember(IsRequired = false, Name = "comment")]
        public string Comment { get; set; }

        [DataMember(IsRequired = false, Name = "guestId")]
        public Guid? GuestId { get; set; }

        [DataMember(IsRequired = true, Name = "isDeleted")]
        public bool IsDeleted { get; set; }

        [DataMember(IsRequired = false, Name = "magnetCardTrack")]
        public string MagnetCardTrack { get; set; }

        [DataMember(IsRequired = false, Name = "magnetCardNumber")]
        public string MagnetCardNumber { get; set; }

        [DataMember(IsRequired = false, Name = "corporateNutritionOrganizationId")]
        public Guid? CorporateNutritionOrganizationId { get; set; }

        [DataMember(IsRequired = false, Name = "shouldReceivePromoActionsInfo")]
        public bool? ShouldReceivePromoActionsInfo { get; set; }

        [DataMember(IsRequired = false, Name = "employeeNumber")]
        public string EmployeeNumber { get; set; }

        [DataMember(IsRequired = false, Name = "userData")]
        public string UserData { get; set; }

        /// <summary>
        /// No Name argument here and below, so these members are keyed by their PascalCase property
        /// names on the wire; adding one would change the contract.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool? ShouldReceiveLoyaltyInfo { get; set; }

        [DataMember(IsRequired = false)]
        public bool? ShouldReceiveOrderStatusInfo { get; set; }

        [DataMember(IsRequired = false)]
        public DateTime? PersonalDataConsentFrom { get; set; }

        [DataMember(IsRequired = false)]
        public DateTime? PersonalDataConsentTo { get; set; }

        [DataMember(IsRequired = false)]
        public DateTime? PersonalDataProcessingFrom { get; set; }

        [DataMember(IsRequired = false)]
        public DateTime? PersonalDataProcessingTo { get; set; }

        /// <summary>
        /// Not nullable, so a payload without this optional member leaves it false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsDelivery { get; set; }

        [DataMember(IsRequired = false)]
        public SourceOfChange RegistrationSource { get; set; }

        public string Name
        {
            // Joins the parts with single spaces even when some are null, which concatenate as
            // empty: last "X", first "Y", middle null gives "X Y " with a trailing space.
            get { return LastName + " " + FirstName + " " + MiddleName; }
        }

        public override string ToString()
        {
            // A null GuestId formats as empty, so the example above becomes "X Y  ()".
            return string.Format("{0} ({1})", Name, GuestId);
        }
    }
}
