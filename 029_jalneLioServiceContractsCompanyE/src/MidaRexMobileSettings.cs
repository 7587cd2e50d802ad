/*
 * Exports a mobile settings record, mostly branding text and colors, and exposes its seventeen
 * fields by name to generic export code. GetPropertyNames gives their order, GetPropertyValue the
 * boxed value for a name and GetPropertyTypes the declared type, all keyed on the same names, with
 * Id and Revision from the base contract. A field added here needs a switch case, an array entry
 * and a dictionary entry, or name lookups and type lookups disagree.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using jalneLio.Common.Enums;
    using jalneLio.Service.Contracts.Data;
    using jalneLio.Service.Contracts.Data.Mobile;

    /// <summary>
    /// Export contract for mobile app settings. It needs the extra Data.Mobile using for
    /// MidaRexMobileServiceType.
    /// </summary>
    [DataContract]
    public class MidaRexMobileSettings : CompanyExportDataContract
    {
        /// <summary>
        /// Both owner ids are nullable, and this contract does not require either one to be set, so
        /// a record can export null for both.
        /// </summary>
        [DataMember]
        public Guid? OrganizationId { get; set; }

        [DataMember]
        public Guid? NetworkId { get; set; }

        /// <summary>
        /// Boxed as MidaRexMobileServiceType, the enum recorded in PropertyTypes.
        /// </summary>
        [DataMember]
        public MidaRexMobileServiceType ServiceType { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string ImageUrl { get; set; }

        [DataMember]
        public string LogoUrl { get; set; }

        [DataMember]
        public string PrivacyPolicy { get; set; }

        [DataMember]
        public Boolean IsSmsVerificationEnabled { get; set; }

        /// <summary>
        /// The color fields are plain strings, exported as set with no format check here.
        /// </summary>
        [DataMember]
        public string BackgroundColor { get; set; }

        [DataMember]
        public string HeaderColor { get; set; }

        [DataMember]
        public string NavigationPanelColor { get; set; }

        [DataMember]
        public string ActiveElementsColor { get; set; }

        [DataMember]
        public string UnselectedButtonColor { get; set; }

        [DataMember]
        public string HrColor { get; set; }

        [DataMember]
        public string FontColor { get; set; }

        /// <summary>
        /// Seventeen cases, one per listed name, each returning the property unchanged. Strings may
        /// come back null, and IsSmsVerificationEnabled comes back as a boxed Boolean.
        /// </summary>
        public override object GetPropertyValue(string propName)
        {
            switch (propName)
            {
                case nameof(Id):
                    return Id;
                case nameof(Revision):
                    return Revision;
                case nameof(OrganizationId):
                    return OrganizationId;
                case nameof(NetworkId):
                    return NetworkId;
                case nameof(ServiceType):
                    return ServiceType;
                case nameof(Description):
                    return Description;
                case nameof(ImageUrl):
                    return ImageUrl;
                case nameof(LogoUrl):
                    return LogoUrl;
                case nameof(PrivacyPolicy):
                    return PrivacyPolicy;
                case nameof(IsSmsVerificationEnabled):
                    return IsSmsVerificationEnabled;
                case nameof(BackgroundColor):
                    return BackgroundColor;
                case nameof(HeaderColor):
                    return HeaderColor;
                case nameof(NavigationPanelColor):
                    return NavigationPanelColor;
                case nameof(ActiveElementsColor):
                    return ActiveElementsColor;
                case nameof(UnselectedButtonColor):
                    return UnselectedButtonColor;
                case nameof(HrColor):
                    return HrColor;
                case nameof(FontColor):
                    return FontColor;
                default:
                    // Any unlisted or null name throws. For example, "FontColour" fails with a
                    // message naming this contract's runtime type.
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }

        /// <summary>
        /// The seven color strings come last, after the content fields, in the order
        /// GetPropertyNames returns.
        /// </summary>
        private static readonly string[] propertyNames = new[]
        {
            nameof(Id),
            nameof(Revision),
            nameof(OrganizationId),
            nameof(NetworkId),
            nameof(ServiceType),
            nameof(Description),
            nameof(ImageUrl),
            nameof(LogoUrl),
            nameof(PrivacyPolicy),
            nameof(IsSmsVerificationEnabled),
            nameof(BackgroundColor),
            nameof(HeaderColor),
            nameof(NavigationPanelColor),
            nameof(ActiveElementsColor),
            nameof(UnselectedButtonColor),
            nameof(HrColor),
            nameof(FontColor)
        };

        /// <summary>
        /// Returns the same static array on each call.
        /// </summary>
        public override string[] GetPropertyNames() => propertyNames;
        /// <summary>
        /// OrganizationId and NetworkId are the only nullable entries. Every other value type here
        /// is non-nullable.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes =
            new Dictionary<string, Type>
            {
                { nameof(Id), typeof(Guid) },
                { nameof(Revision), typeof(long) },
                { nameof(OrganizationId), typeof(Guid?) },
                { nameof(NetworkId), typeof(Guid?) },
                { nameof(ServiceType), typeof(MidaRexMobileServiceType) },
                { nameof(Description), typeof(string) },
                { nameof(ImageUrl), typeof(string) },
                { nameof(LogoUrl), typeof(string) },
                { nameof(PrivacyPolicy), typeof(string) },
                { nameof(IsSmsVerificationEnabled), typeof(Boolean) },
                { nameof(BackgroundColor), typeof(string) },
                { nameof(HeaderColor), typeof(string) },
                { nameof(NavigationPanelColor), typeof(string) },
                { nameof(ActiveElementsColor), typeof(string) },
                { nameof(UnselectedButtonColor), typeof(string) },
                { nameof(HrColor), typeof(string) },
                { nameof(FontColor), typeof(string) }
            };

        /// <summary>
        /// Shares the single static dictionary across all instances.
        /// </summary>
        public override IReadOnlyDictionary<string, Type> GetPropertyTypes() =>
            PropertyTypes;
    }
}
