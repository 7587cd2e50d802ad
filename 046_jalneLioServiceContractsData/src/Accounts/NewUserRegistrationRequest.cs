/*
 * Carries everything needed to create a user and an organization in one call: the organization's
 * name and address, the user's login data, and locale, currency, time zone and coordinates. Every
 * member is marked IsRequired, so deserialization fails if any of them is absent from the message.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    /// <summary>
    /// Request for registering a new user and binding him to an organization
    /// </summary>
    [DataContract]
    public class NewUserRegistrationRequest
    {
        /// <summary>
        /// Nullable but required: the member must be present in the message, though its value may
        /// be null.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid? Id
        {
            get;
            set;
        }

        [DataMember(IsRequired = true)]
        public string OrganizationName
        {
            get;
            set;
        }

        [DataMember(IsRequired = true)]
        public string OrganizationAddress
        {
            get;
            set;
        }

        [DataMember(IsRequired = true)]
        public string UserName
        {
            get;
            set;
        }

        [DataMember(IsRequired = true)]
        public string UserPhone
        {
            get;
            set;
        }

        [DataMember(IsRequired = true)]
        public string UserPassword
        {
            get;
            set;
        }

        [DataMember(IsRequired = true)]
        public string UserEmail
        {
            get;
            set;
        }

        /// <summary>
        /// A DateTime, not a nullable one, so a sender must always supply a concrete date.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTime ExpirationDate
        {
            get;
            set;
        }

        /// <summary>
        /// User LCID
        /// </summary>
        [DataMember(IsRequired = true)]
        public string CultureName
        {
            get;
            set;
        }

        /// <summary>
        /// Organization base currency which is also user's.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string CurrencyIsoName
        {
            get;
            set;
        }

        [DataMember(IsRequired = true)]
        public string TimeZoneId
        {
            get;
            set;
        }

        /// <summary>
        /// Latitude and Longitude are decimal, which keeps the coordinates exactly as they were
        /// sent, without binary floating-point rounding.
        /// </summary>
        [DataMember(IsRequired = true)]
        public decimal Latitude
        {
            get;
            set;
        }

        [DataMember(IsRequired = true)]
        public decimal Longitude
        {
            get;
            set;
        }

        /// <summary>
        /// Lists only the organization, contact and time zone fields. Id, UserPassword,
        /// ExpirationDate, culture, currency and coordinates never appear. The first pair is
        /// followed by a semicolon and the rest by commas.
        /// </summary>
        public override string ToString()
        {
            return $"legName:{OrganizationName}; legAddr:{OrganizationAddress}, userName:{UserName}, userPhone:{UserPhone}, userEmail:{UserEmail}, timeZoneId:{TimeZoneId}";
        }
    }
}
