/*
 * Describes a guest-change subscription for company export and exposes its thirteen fields by name
 * to generic export code. GetPropertyNames gives the order, GetPropertyValue the boxed value and
 * GetPropertyTypes the declared type, all over the same names. Unlike most contracts in this set,
 * it also overrides PropertyDbColumnNames, because its two creator identifiers are stored under
 * columns whose names differ from the property names.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using jalneLio.Common.Enums;
    using jalneLio.Service.Contracts.Data;

    [DataContract]
    public class GuestChangedSubscription : CompanyExportDataContract
    {
        /// <summary>
        /// Stored in the column ApiClientLoginEntryId, per the column-name map below. Nullable, so
        /// it comes back as null when unset.
        /// </summary>
        [DataMember]
        public Guid? CreatorId { get; set; }

        /// <summary>
        /// Stored in the column DaldeZaLoginEntryId.
        /// </summary>
        [DataMember]
        public Guid? CreatorWebId { get; set; }

        [DataMember]
        public string SubscriptionPassword { get; set; }

        [DataMember]
        public string Url { get; set; }

        [DataMember]
        public string BatchUrl { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// A DateTimeOffset rather than a DateTime, so both the boxed value and the recorded type
        /// keep the offset.
        /// </summary>
        [DataMember]
        public DateTimeOffset CreatedOn { get; set; }

        [DataMember]
        public Guid OrganizationId { get; set; }

        [DataMember]
        public Guid? NetworkId { get; set; }

        [DataMember]
        public Boolean IsDeleted { get; set; }

        /// <summary>
        /// Boxed as GuestSubscriptionTypes, matching its PropertyTypes entry.
        /// </summary>
        [DataMember]
        public GuestSubscriptionTypes SubscriptionTypes { get; set; }

        /// <summary>
        /// Matches the exact property names, case-sensitively. "CreatorId" returns the property
        /// value even though its column is named differently, because the column mapping is kept
        /// separately.
        /// </summary>
        public override object GetPropertyValue(string propName)
        {
            switch (propName)
            {
                case nameof(Id):
                    return Id;
                case nameof(Revision):
                    return Revision;
                case nameof(CreatorId):
                    return CreatorId;
                case nameof(CreatorWebId):
                    return CreatorWebId;
                case nameof(SubscriptionPassword):
                    return SubscriptionPassword;
                case nameof(Url):
                    return Url;
                case nameof(BatchUrl):
                    return BatchUrl;
                case nameof(Name):
                    return Name;
                case nameof(CreatedOn):
                    return CreatedOn;
                case nameof(OrganizationId):
                    return OrganizationId;
                case nameof(NetworkId):
                    return NetworkId;
                case nameof(IsDeleted):
                    return IsDeleted;
                case nameof(SubscriptionTypes):
                    return SubscriptionTypes;
                default:
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }

        private static readonly string[] propertyNames = new[]
        {
            nameof(Id),
            nameof(Revision),
            nameof(CreatorId),
            nameof(CreatorWebId),
            nameof(SubscriptionPassword),
            nameof(Url),
            nameof(BatchUrl),
            nameof(Name),
            nameof(CreatedOn),
            nameof(OrganizationId),
            nameof(NetworkId),
            nameof(IsDeleted),
            nameof(SubscriptionTypes)
        };

        public override string[] GetPropertyNames() => propertyNames;
        /// <summary>
        /// CreatorId, CreatorWebId and NetworkId are Guid?, while OrganizationId is a plain Guid.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes =
            new Dictionary<string, Type>
            {
                { nameof(Id), typeof(Guid) },
                { nameof(Revision), typeof(long) },
                { nameof(CreatorId), typeof(Guid?) },
                { nameof(CreatorWebId), typeof(Guid?) },
                { nameof(SubscriptionPassword), typeof(string) },
                { nameof(Url), typeof(string) },
                { nameof(BatchUrl), typeof(string) },
                { nameof(Name), typeof(string) },
                { nameof(CreatedOn), typeof(DateTimeOffset) },
                { nameof(OrganizationId), typeof(Guid) },
                { nameof(NetworkId), typeof(Guid?) },
                { nameof(IsDeleted), typeof(Boolean) },
                { nameof(SubscriptionTypes), typeof(GuestSubscriptionTypes) }
            };

        public override IReadOnlyDictionary<string, Type> GetPropertyTypes() =>
            PropertyTypes;

        /// <summary>
        /// Keys come from nameof, so renaming a property updates its key automatically. The column
        /// strings on the right have to be changed by hand.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, string> PropertyDbColumnNamesInner =
            new Dictionary<string, string>
            {
                { nameof(CreatorId), "ApiClientLoginEntryId" },
                { nameof(CreatorWebId), "DaldeZaLoginEntryId" }
            };

        /// <summary>
        /// Exposes the two-entry map through the base contract's protected member.
        /// </summary>
        protected override IReadOnlyDictionary<string, string> PropertyDbColumnNames =>
            PropertyDbColumnNamesInner;
    }
}
