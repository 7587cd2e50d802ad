/*
 * Represents a guest category for company export and lets generic export code read its eleven
 * fields by name. GetPropertyNames supplies the order, GetPropertyValue the boxed current value
 * and GetPropertyTypes the declared type, and all three must list the same names. Deletion is held
 * in two fields, a flag and an optional time. They are exported as set and are not checked against
 * each other here.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using jalneLio.Common.Enums;
    using jalneLio.Service.Contracts.Data;

    [DataContract]
    public class GuestCategory : CompanyExportDataContract
    {
        /// <summary>
        /// Status and Source are exported as their enum types, boxed as enums rather than as
        /// numbers.
        /// </summary>
        [DataMember]
        public GuestCategoryStatus Status { get; set; }

        [DataMember]
        public Boolean IsDefaultForNewGuests { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// A long, so GetPropertyValue hands back a boxed Int64. A mask of 5 is returned as 5L and
        /// must be unboxed as long.
        /// </summary>
        [DataMember]
        public long Mask { get; set; }

        [DataMember]
        public Boolean IsRank { get; set; }

        [DataMember]
        public GuestCategorySource Source { get; set; }

        [DataMember]
        public short CompanyId { get; set; }

        [DataMember]
        public Boolean IsDeleted { get; set; }

        [DataMember]
        public DateTime? WhenDeleted { get; set; }

        /// <summary>
        /// Every branch is a direct read with no conversion, so the result reflects the property at
        /// the moment of the call.
        /// </summary>
        public override object GetPropertyValue(string propName)
        {
            switch (propName)
            {
                case nameof(Id):
                    return Id;
                case nameof(Revision):
                    return Revision;
                case nameof(Status):
                    return Status;
                case nameof(IsDefaultForNewGuests):
                    return IsDefaultForNewGuests;
                case nameof(Name):
                    return Name;
                case nameof(Mask):
                    return Mask;
                case nameof(IsRank):
                    return IsRank;
                case nameof(Source):
                    return Source;
                case nameof(CompanyId):
                    return CompanyId;
                case nameof(IsDeleted):
                    return IsDeleted;
                case nameof(WhenDeleted):
                    return WhenDeleted;
                default:
                    // Unknown or null names end here, and the message names the runtime type.
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }

        private static readonly string[] propertyNames = new[]
        {
            nameof(Id),
            nameof(Revision),
            nameof(Status),
            nameof(IsDefaultForNewGuests),
            nameof(Name),
            nameof(Mask),
            nameof(IsRank),
            nameof(Source),
            nameof(CompanyId),
            nameof(IsDeleted),
            nameof(WhenDeleted)
        };

        /// <summary>
        /// Hands out the shared static array.
        /// </summary>
        public override string[] GetPropertyNames() => propertyNames;
        /// <summary>
        /// WhenDeleted is the only nullable entry. CompanyId is short to match its property.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes =
            new Dictionary<string, Type>
            {
                { nameof(Id), typeof(Guid) },
                { nameof(Revision), typeof(long) },
                { nameof(Status), typeof(GuestCategoryStatus) },
                { nameof(IsDefaultForNewGuests), typeof(Boolean) },
                { nameof(Name), typeof(string) },
                { nameof(Mask), typeof(long) },
                { nameof(IsRank), typeof(Boolean) },
                { nameof(Source), typeof(GuestCategorySource) },
                { nameof(CompanyId), typeof(short) },
                { nameof(IsDeleted), typeof(Boolean) },
                { nameof(WhenDeleted), typeof(DateTime?) }
            };

        public override IReadOnlyDictionary<string, Type> GetPropertyTypes() =>
            PropertyTypes;
    }
}
