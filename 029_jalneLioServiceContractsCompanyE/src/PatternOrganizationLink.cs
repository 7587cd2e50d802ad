/*
 * Holds a link record made of a company number and two organization identifiers, exported as a
 * data contract that can also be read field by field by name. GetPropertyNames, GetPropertyValue
 * and GetPropertyTypes each cover the inherited Id and Revision plus the three declared
 * properties, in one shared order.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
    [DataContract]
    public class PatternOrganizationLink : CompanyExportDataContract
    {
        #region Properties

        [DataMember]
        public short CompanyId { get; set; }

        /// <summary>
        /// Both identifiers are non-nullable Guids, so GetPropertyValue always returns a boxed Guid
        /// for them, never null.
        /// </summary>
        [DataMember]
        public Guid OrganizationId { get; set; }
        [DataMember]
        public Guid OrganizationOrNetworkId { get; set; }

        #endregion

        /// <summary>
        /// Matches names exactly as written. Any other name, null included, throws
        /// ArgumentOutOfRangeException naming this contract's runtime type.
        /// </summary>
        public override object GetPropertyValue(string propName)
        {
            switch (propName)
            {
                case nameof(Id):
                    return Id;
                case nameof(Revision):
                    return Revision;
                case nameof(CompanyId):
                    return CompanyId;
                case nameof(OrganizationId):
                    return OrganizationId;
                case nameof(OrganizationOrNetworkId):
                    return OrganizationOrNetworkId;
                default:
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, $"Unknown property {propName} for {this.GetType().Name} contract.");
            }
        }

        private static readonly string[] propertyNames = new string[]
        {
            nameof(Id),
            nameof(Revision),
            nameof(CompanyId),
            nameof(OrganizationId),
            nameof(OrganizationOrNetworkId),
        };

        /// <summary>
        /// Lookups are case-sensitive. A name outside these five keys is simply absent: TryGetValue
        /// returns false and the indexer throws KeyNotFoundException.
        /// </summary>
        private static readonly System.Collections.Generic.IReadOnlyDictionary<string, Type> PropertyTypes =
            new System.Collections.Generic.Dictionary<string, Type>()
            {
                { nameof(Id), typeof(Guid) },
                { nameof(Revision), typeof(long) },
                { nameof(CompanyId), typeof(short) },
                { nameof(OrganizationId), typeof(Guid) },
                { nameof(OrganizationOrNetworkId), typeof(Guid) },
            };

        public override string[] GetPropertyNames() => propertyNames;
        public override System.Collections.Generic.IReadOnlyDictionary<string, Type> GetPropertyTypes() => PropertyTypes;
    }
}
