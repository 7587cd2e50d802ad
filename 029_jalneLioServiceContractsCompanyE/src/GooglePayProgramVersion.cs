/*
 * Models a program version record for company export with two fields of its own on top of the
 * inherited Id and Revision. Generic export code reads all four by name through a matched name
 * list, value switch and type table.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using jalneLio.Common.Enums;
    using jalneLio.Service.Contracts.Data;

    [DataContract]
    public class GooglePayProgramVersion : CompanyExportDataContract
    {
        [DataMember]
        public string LoyaltyClassId { get; set; }

        [DataMember]
        public Guid GooglePayProgramId { get; set; }

        /// <summary>
        /// A request for "loyaltyClassId" in a different case, or any other unlisted name, throws
        /// instead of returning null.
        /// </summary>
        public override object GetPropertyValue(string propName)
        {
            switch (propName)
            {
                case nameof(Id):
                    return Id;
                case nameof(Revision):
                    return Revision;
                case nameof(LoyaltyClassId):
                    return LoyaltyClassId;
                case nameof(GooglePayProgramId):
                    return GooglePayProgramId;
                default:
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }

        /// <summary>
        /// These four names must stay in step with the switch cases and the PropertyTypes keys.
        /// </summary>
        private static readonly string[] propertyNames = new[]
        {
            nameof(Id),
            nameof(Revision),
            nameof(LoyaltyClassId),
            nameof(GooglePayProgramId)
        };

        public override string[] GetPropertyNames() => propertyNames;
        /// <summary>
        /// Recording Id as Guid and Revision as long here fixes those types for every consumer of
        /// this table.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes =
            new Dictionary<string, Type>
            {
                { nameof(Id), typeof(Guid) },
                { nameof(Revision), typeof(long) },
                { nameof(LoyaltyClassId), typeof(string) },
                { nameof(GooglePayProgramId), typeof(Guid) }
            };

        public override IReadOnlyDictionary<string, Type> GetPropertyTypes() =>
            PropertyTypes;
    }
}
