/*
 * Read-only description of an organization sent to clients: identity, names, administrator,
 * contact, address with optional coordinates, network link, phone, work time, type, currency and
 * time zone. The constructor sets every current member at once. All setters are private, so after
 * construction only the serializer can change values. Five members marked Obsolete are not
 * constructor parameters, so they stay at their defaults (null for strings, 0 for decimals), yet
 * they still carry DataMember and are written on output.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract]
    public class OrganizationInfo
    {
        /// <summary>
        /// Stores arguments unchecked: Id may be Guid.Empty and any string may be null.
        /// </summary>
        public OrganizationInfo(Guid id, string name, string administratorName, string administratorEmail, string description, string fullName, string logo,
                        string homePage, ContactInfo contact, bool isActive, string address, decimal? latitude, decimal? longitude, Guid? networkId,
                        string phone, string workTime, OrganizationType organizationType, string currencyIsoName, string timezone)
        {
            Id = id;
            Name = name;
            AdministratorName = administratorName;
            AdministratorEmail = administratorEmail;
            Description = description;
            FullName = fullName;
            Logo = logo;
            HomePage = homePage;
            Contact = contact;
            IsActive = isActive;
            Address = address;
            Latitude = latitude;
            Longitude = longitude;
            NetworkId = networkId;
            Phone = phone;
            WorkTime = workTime;
            OrganizationType = organizationType;
            CurrencyIsoName = currencyIsoName;
            Timezone = timezone;
        }

        /// <summary>
        /// Id, Name, CurrencyIsoName and Timezone are IsRequired, so deserializing input that lacks
        /// any of these keys fails with a SerializationException.
        /// </summary>
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; private set; }

        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; private set; }

        [DataMember(Name = "administratorName")]
        public string AdministratorName { get; private set; }

        [DataMember(Name = "administratorEmail")]
        public string AdministratorEmail { get; private set; }

        [DataMember(Name = "description")]
        public string Description { get; private set; }

        [DataMember(Name = "fullName")]
        public string FullName { get; private set; }

        [DataMember(Name = "logo")]
        public string Logo { get; private set; }

        [DataMember(Name = "homePage")]
        public string HomePage { get; private set; }

        [DataMember(Name = "contact")]
        public ContactInfo Contact { get; private set; }

        [DataMember(Name = "isActive")]
        public bool IsActive { get; private set; }

        [DataMember(Name = "address")]
        public string Address { get; private set; }

        /// <summary>
        /// Latitude and Longitude are separately nullable, so an organization may have neither, one
        /// or both.
        /// </summary>
        [DataMember(Name = "latitude", IsRequired = false)]
        public decimal? Latitude { get; private set; }
        
        [DataMember(Name = "longitude", IsRequired = false)]
        public decimal? Longitude { get; private set; }

        [DataMember(Name = "networkId", IsRequired = false)]
        public Guid? NetworkId { get; private set; }

        /// <summary>
        /// Obsolete members make the compiler warn wherever they are referenced; they have no
        /// constructor parameter and keep their defaults.
        /// </summary>
        [Obsolete]
        [DataMember(Name = "logoImage")]
        public string LogoImage { get; private set; }

        [DataMember(Name = "phone", IsRequired = false)]
        public string Phone { get; private set; }

        [Obsolete]
        [DataMember(Name = "averageCheque", IsRequired = false)]
        public string AverageCheque { get; private set; }

        [DataMember(Name = "workTime", IsRequired = false)]
        public string WorkTime { get; private set; }

        [Obsolete]
        [DataMember(Name = "website", IsRequired = false)]
        public string Website { get; private set; }

        /// <summary>
        /// OrganizationType is a non-nullable enum, so when it is absent on input it takes the
        /// enum's zero value.
        /// </summary>
        [DataMember(Name = "organizationType", IsRequired = false)]
        public OrganizationType OrganizationType { get; private set; }

        [Obsolete]
        [DataMember(Name = "minBonus", IsRequired = false)]
        public decimal MinBonus { get; private set; }

        [Obsolete]
        [DataMember(Name = "maxBonus", IsRequired = false)]
        public decimal MaxBonus { get; private set; }

        [DataMember(Name = "currencyIsoName", IsRequired = true)]
        public string CurrencyIsoName { get; private set; }

        /// <summary>
        /// Timezone is a free string; nothing here checks that it names a real zone.
        /// </summary>
        [DataMember(Name = "timezone", IsRequired = true)]
        public string Timezone { get; private set; }
    }
}
