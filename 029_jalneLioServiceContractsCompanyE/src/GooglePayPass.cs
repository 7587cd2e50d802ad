/*
 * Exposes one pass record for company export as data-contract members and as a by-name view for
 * generic export code. GetPropertyNames gives the order, GetPropertyValue the boxed value and
 * GetPropertyTypes the declared type for each of the eight names. No column-name map is
 * overridden, so the base contract's PropertyDbColumnNames applies.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using jalneLio.Common.Enums;
    using jalneLio.Service.Contracts.Data;

    [DataContract]
    public class GooglePayPass : CompanyExportDataContract
    {
        [DataMember]
        public string LoyaltyObjectId { get; set; }

        /// <summary>
        /// Nullable, so GetPropertyValue returns null when it is unset and a boxed Guid otherwise.
        /// PropertyTypes records Guid? so a consumer can tell null is allowed.
        /// </summary>
        [DataMember]
        public Guid? MagnetCardId { get; set; }

        [DataMember]
        public Boolean IsTest { get; set; }

        [DataMember]
        public DateTime WhenCreated { get; set; }

        [DataMember]
        public Guid GooglePayProgramId { get; set; }

        /// <summary>
        /// Same rule as MagnetCardId: a value of 42 comes back as a boxed long 42, and an unset one
        /// as null.
        /// </summary>
        [DataMember]
        public long? LastSentRevision { get; set; }

        /// <summary>
        /// Lookup is case-sensitive. Any name outside the eight listed, including null, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override object GetPropertyValue(string propName)
        {
            switch (propName)
            {
                case nameof(Id):
                    return Id;
                case nameof(Revision):
                    return Revision;
                case nameof(LoyaltyObjectId):
                    return LoyaltyObjectId;
                case nameof(MagnetCardId):
                    return MagnetCardId;
                case nameof(IsTest):
                    return IsTest;
                case nameof(WhenCreated):
                    return WhenCreated;
                case nameof(GooglePayProgramId):
                    return GooglePayProgramId;
                case nameof(LastSentRevision):
                    return LastSentRevision;
                default:
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }

        private static readonly string[] propertyNames = new[]
        {
            nameof(Id),
            nameof(Revision),
            nameof(LoyaltyObjectId),
            nameof(MagnetCardId),
            nameof(IsTest),
            nameof(WhenCreated),
            nameof(GooglePayProgramId),
            nameof(LastSentRevision)
        };

        public override string[] GetPropertyNames() => propertyNames;
        /// <summary>
        /// Keys mirror propertyNames one for one. A listed name missing here would make a
        /// dictionary indexer lookup by that name throw KeyNotFoundException.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes =
            new Dictionary<string, Type>
            {
                { nameof(Id), typeof(Guid) },
                { nameof(Revision), typeof(long) },
                { nameof(LoyaltyObjectId), typeof(string) },
                { nameof(MagnetCardId), typeof(Guid?) },
                { nameof(IsTest), typeof(Boolean) },
                { nameof(WhenCreated), typeof(DateTime) },
                { nameof(GooglePayProgramId), typeof(Guid) },
                { nameof(LastSentRevision), typeof(long?) }
            };

        public override IReadOnlyDictionary<string, Type> GetPropertyTypes() =>
            PropertyTypes;
    }
}
