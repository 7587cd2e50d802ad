/*
 * Carries one login record for company export as named values that generic export code can walk
 * without reflection. A caller gets the ordered names from GetPropertyNames, reads each value by
 * name through GetPropertyValue and learns its CLR type from GetPropertyTypes.
 * PropertyDbColumnNames adds a column name for GlobalRoles. Name list, switch and type table share
 * the same fourteen keys, with Id and Revision inherited from the base contract, so a property
 * added to one must be added to all three.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using jalneLio.Common.Enums;
    using jalneLio.Service.Contracts.Data;

    [DataContract]
    public class DaldeZaLoginEntry : CompanyExportDataContract
    {
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string PasswordHash { get; set; }

        /// <summary>
        /// GetPropertyValue boxes this as the enum type itself, not as its underlying integer, and
        /// PropertyTypes lists it under that same enum type.
        /// </summary>
        [DataMember]
        public DaldeZaGlobalRoles GlobalRoles { get; set; }

        [DataMember]
        public string PersonName { get; set; }

        [DataMember]
        public string Phone { get; set; }

        [DataMember]
        public string CultureName { get; set; }

        [DataMember]
        public string TimeZoneId { get; set; }

        [DataMember]
        public string IdForExternalApplications { get; set; }

        [DataMember]
        public Boolean IsDeleted { get; set; }

        [DataMember]
        public DateTime? WhenDeleted { get; set; }

        [DataMember]
        public int PasswordVersion { get; set; }

        [DataMember]
        public Boolean IsExternalUser { get; set; }

        /// <summary>
        /// Matching is an exact, case-sensitive string comparison. For example, "userName" or a
        /// null name falls to the default branch and throws. Value-type properties come back boxed.
        /// A null WhenDeleted comes back as null, while a set one comes back as a boxed DateTime
        /// rather than a boxed nullable.
        /// </summary>
        public override object GetPropertyValue(string propName)
        {
            switch (propName)
            {
                case nameof(Id):
                    return Id;
                case nameof(Revision):
                    return Revision;
                case nameof(UserName):
                    return UserName;
                case nameof(PasswordHash):
                    return PasswordHash;
                case nameof(GlobalRoles):
                    return GlobalRoles;
                case nameof(PersonName):
                    return PersonName;
                case nameof(Phone):
                    return Phone;
                case nameof(CultureName):
                    return CultureName;
                case nameof(TimeZoneId):
                    return TimeZoneId;
                case nameof(IdForExternalApplications):
                    return IdForExternalApplications;
                case nameof(IsDeleted):
                    return IsDeleted;
                case nameof(WhenDeleted):
                    return WhenDeleted;
                case nameof(PasswordVersion):
                    return PasswordVersion;
                case nameof(IsExternalUser):
                    return IsExternalUser;
                default:
                    // The exception carries the rejected name and the runtime type name, so asking
                    // for "Email" gives a message ending "for DaldeZaLoginEntry contract."
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }

        /// <summary>
        /// Static, so it is built once per type and shared by all instances. Its order, Id and
        /// Revision first, is the order GetPropertyNames reports.
        /// </summary>
        private static readonly string[] propertyNames = new[]
        {
            nameof(Id),
            nameof(Revision),
            nameof(UserName),
            nameof(PasswordHash),
            nameof(GlobalRoles),
            nameof(PersonName),
            nameof(Phone),
            nameof(CultureName),
            nameof(TimeZoneId),
            nameof(IdForExternalApplications),
            nameof(IsDeleted),
            nameof(WhenDeleted),
            nameof(PasswordVersion),
            nameof(IsExternalUser)
        };

        /// <summary>
        /// Returns the same array instance on every call rather than a copy.
        /// </summary>
        public override string[] GetPropertyNames() => propertyNames;
        /// <summary>
        /// GlobalRoles is recorded as the enum type DaldeZaGlobalRoles, even though its column
        /// name differs from the property name.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes =
            new Dictionary<string, Type>
            {
                { nameof(Id), typeof(Guid) },
                { nameof(Revision), typeof(long) },
                { nameof(UserName), typeof(string) },
                { nameof(PasswordHash), typeof(string) },
                { nameof(GlobalRoles), typeof(DaldeZaGlobalRoles) },
                { nameof(PersonName), typeof(string) },
                { nameof(Phone), typeof(string) },
                { nameof(CultureName), typeof(string) },
                { nameof(TimeZoneId), typeof(string) },
                { nameof(IdForExternalApplications), typeof(string) },
                { nameof(IsDeleted), typeof(Boolean) },
                { nameof(WhenDeleted), typeof(DateTime?) },
                { nameof(PasswordVersion), typeof(int) },
                { nameof(IsExternalUser), typeof(Boolean) }
            };

        public override IReadOnlyDictionary<string, Type> GetPropertyTypes() =>
            PropertyTypes;

        /// <summary>
        /// Only GlobalRoles has an entry here. Keys are property names and values are column names.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, string> PropertyDbColumnNamesInner =
            new Dictionary<string, string>
            {
                { nameof(GlobalRoles), "GlobalRolesEnum" }
            };

        protected override IReadOnlyDictionary<string, string> PropertyDbColumnNames =>
            PropertyDbColumnNamesInner;
    }
}
