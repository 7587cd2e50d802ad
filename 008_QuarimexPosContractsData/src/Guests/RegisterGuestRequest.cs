/*
 * Request for registering a guest in which every field is optional and set through property
 * setters. Sex, birthday and referrer id are nullable, so an absent value stays distinct from a
 * default one.
 */
namespace Quarimex.Pos.Contracts.Data.Guests
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "registerGuestRequest")]
    public sealed class RegisterGuestRequest
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "comment")]
        public string Comment { get; set; }

        [DataMember(Name = "email")]
        public string Email { get; set; }

        [DataMember(Name = "sex")]
        public Sex? Sex { get; set; }

        [DataMember(Name = "birthday")]
        public DateTime? Birthday { get; set; }

        [DataMember(Name = "surname")]
        public string Surname { get; set; }

        [DataMember(Name = "phoneNumber")]
        public string PhoneNumber { get; set; }

        [DataMember(Name = "cardNumber")]
        public string CardNumber { get; set; }

        [DataMember(Name = "referrerId")]
        public Guid? ReferrerId { get; set; }

        /// <summary>
        /// Not nullable, so an unset consent takes the enum's zero value rather than null.
        /// </summary>
        [DataMember(Name = "personalDataConsent")]
        public PersonalDataConsentStatus PersonalDataConsent { get; set; }
    }
}
