/*
 * Exports a mobile group record that ties a group and an organization by Guid, together with a
 * code. Its five fields are readable by name through matched name, value and type tables.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using jalneLio.Common.Enums;
    using jalneLio.Service.Contracts.Data;

    [DataContract]
    public class MidaRexMobileGroup : CompanyExportDataContract
    {
        [DataMember]
        public Guid GroupId { get; set; }

        [DataMember]
        public Guid OrganizationId { get; set; }

        [DataMember]
        public string Code { get; set; }

        /// <summary>
        /// Returns the property for each of the five names. A null or differently cased name
        /// reaches the default branch and throws.
        /// </summary>
        public override object GetPropertyValue(string propName)
        {
            switch (propName)
            {
                case nameof(Id):
                    return Id;
                case nameof(Revision):
                    return Revision;
                case nameof(GroupId):
                    return GroupId;
                case nameof(OrganizationId):
                    return OrganizationId;
                case nameof(Code):
                    return Code;
                default:
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }

        /// <summary>
        /// The inherited Id and Revision lead, followed by the three own fields in declaration
        /// order.
        /// </summary>
        private static readonly string[] propertyNames = new[]
        {
            nameof(Id),
            nameof(Revision),
            nameof(GroupId),
            nameof(OrganizationId),
            nameof(Code)
        };

        public override string[] GetPropertyNames() => propertyNames;
        /// <summary>
        /// GroupId and OrganizationId are plain Guids. Code is a string and may be null.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes =
            new Dictionary<string, Type>
            {
                { nameof(Id), typeof(Guid) },
                { nameof(Revision), typeof(long) },
                { nameof(GroupId), typeof(Guid) },
                { nameof(OrganizationId), typeof(Guid) },
                { nameof(Code), typeof(string) }
            };

        /// <summary>
        /// Returns the shared static dictionary.
        /// </summary>
        public override IReadOnlyDictionary<string, Type> GetPropertyTypes() =>
            PropertyTypes;
    }
}
