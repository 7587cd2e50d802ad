/*
 * Carries a marketing action for company export: text fields, two optional period bounds, two
 * image URLs and a settings Guid. Generic export code reads its ten fields by name through
 * GetPropertyNames, GetPropertyValue and GetPropertyTypes, which all list the same names.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using jalneLio.Common.Enums;
    using jalneLio.Service.Contracts.Data;

    [DataContract]
    public class MidaRexMobileMarketingAction : CompanyExportDataContract
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string TechInfo { get; set; }

        /// <summary>
        /// Both period bounds are nullable, and nothing here requires PeriodFrom to precede
        /// PeriodTo. An action with only PeriodFrom set exports null for PeriodTo.
        /// </summary>
        [DataMember]
        public DateTime? PeriodFrom { get; set; }

        [DataMember]
        public DateTime? PeriodTo { get; set; }

        [DataMember]
        public string ImageUrl { get; set; }

        [DataMember]
        public string SmallImageUrl { get; set; }

        /// <summary>
        /// A non-nullable Guid, so an unset value exports as Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid MobileSettingsId { get; set; }

        /// <summary>
        /// Any string property can come back as null, since the switch returns each value
        /// unchanged.
        /// </summary>
        public override object GetPropertyValue(string propName)
        {
            switch (propName)
            {
                case nameof(Id):
                    return Id;
                case nameof(Revision):
                    return Revision;
                case nameof(Name):
                    return Name;
                case nameof(Description):
                    return Description;
                case nameof(TechInfo):
                    return TechInfo;
                case nameof(PeriodFrom):
                    return PeriodFrom;
                case nameof(PeriodTo):
                    return PeriodTo;
                case nameof(ImageUrl):
                    return ImageUrl;
                case nameof(SmallImageUrl):
                    return SmallImageUrl;
                case nameof(MobileSettingsId):
                    return MobileSettingsId;
                default:
                    // Reached for any name outside the ten, including null. The message includes
                    // the rejected name.
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }

        /// <summary>
        /// Ten names, Id and Revision first. The switch and PropertyTypes must cover exactly these
        /// names.
        /// </summary>
        private static readonly string[] propertyNames = new[]
        {
            nameof(Id),
            nameof(Revision),
            nameof(Name),
            nameof(Description),
            nameof(TechInfo),
            nameof(PeriodFrom),
            nameof(PeriodTo),
            nameof(ImageUrl),
            nameof(SmallImageUrl),
            nameof(MobileSettingsId)
        };

        public override string[] GetPropertyNames() => propertyNames;
        /// <summary>
        /// PeriodFrom and PeriodTo are recorded as DateTime?, so a consumer can tell they accept
        /// null. MobileSettingsId is recorded as a plain Guid.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes =
            new Dictionary<string, Type>
            {
                { nameof(Id), typeof(Guid) },
                { nameof(Revision), typeof(long) },
                { nameof(Name), typeof(string) },
                { nameof(Description), typeof(string) },
                { nameof(TechInfo), typeof(string) },
                { nameof(PeriodFrom), typeof(DateTime?) },
                { nameof(PeriodTo), typeof(DateTime?) },
                { nameof(ImageUrl), typeof(string) },
                { nameof(SmallImageUrl), typeof(string) },
                { nameof(MobileSettingsId), typeof(Guid) }
            };

        public override IReadOnlyDictionary<string, Type> GetPropertyTypes() =>
            PropertyTypes;
    }
}
