/*
 * Data contract for a guest profile, with a required id and phone number and optional names,
 * contact data, birthday, sex, preferences and payment flags. A computed property reports whether
 * the core profile fields are filled in. It has no DataMember, so it is never serialized and is
 * recomputed from the other fields on each read.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data
{
	[DataContract(Name = "JalneLioGuestInfo", Namespace = "Brarovo.Card.Presentation.DTO")]
    public class JalneLioGuestInfo
    {
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }
 
        [DataMember(IsRequired = false)]
        public string NickName { get; set; }

        [DataMember(IsRequired = true)]
        public string PhoneNumber { get; set; }

        [DataMember(IsRequired = false)]
        public string Name { get; set; }

        [DataMember(IsRequired = false)]
        public string MiddleName { get; set; }

        [DataMember(IsRequired = false)]
        public string LastName { get; set; }

        [DataMember(IsRequired = false)]
        public string Email { get; set; }

        [DataMember(IsRequired = false)]
        public DateTime? Birthday { get; set; }

        /// <summary>
        /// Sex is a non-nullable enum, so when it is absent it deserializes as the enum's default
        /// value.
        /// </summary>
        [DataMember(IsRequired = false)]
        public JalneLioUserSex Sex { get; set; }

        [DataMember(IsRequired = false)]
        public bool ShouldReceivePromoActionsInfo { get; set; }

        [DataMember(IsRequired = false)]
        public string Subscriptions { get; set; }

        [DataMember(IsRequired = false)]
        public string UserImagePath { get; set; }

        [DataMember(IsRequired = false)]
        public string CultureName { get; set; }

        /// <summary>
        /// A bare DataMember leaves IsRequired at its default of false, like the other optional
        /// members.
        /// </summary>
        [DataMember]
        public string MagnetCard { get; set; }

        [DataMember(IsRequired = false)]
        public bool IsAnonymousGuest { get; set; }

        [DataMember(IsRequired = false)]
        public bool PaymentByBonuses { get; set; }

        [DataMember(IsRequired = false)]
        public bool PaymentByCreditCard { get; set; }

        /// <summary>
        /// True only when NickName and Email are non-empty, Sex is not Unspecified and Birthday has
        /// a value. Name, LastName and PhoneNumber are not checked.
        /// </summary>
        public bool UserFieldsIsSpecifed
        {
            get
            {
                // Example: NickName and Email filled and Sex set, but Birthday null, gives false
                // because Birthday.HasValue fails.
                return string.IsNullOrEmpty(NickName) == false &&
                       string.IsNullOrEmpty(Email) == false &&
                       Sex != JalneLioUserSex.Unspecified &&
                       Birthday.HasValue;
            }
        }
    }
}
