/*
 * Describes the look and content of a wallet pass and is stored as JSON inside AppleWalletProgram.
 * The DataContract names set the camel-case JSON keys, and members marked IsRequired = false may
 * be missing from stored data. Values come either from the full constructor or from
 * deserialization, which uses the protected parameterless constructor and the protected setters.
 */
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO.AppleWallet
{
    [DataContract]
    public class AppleWalletProgramSettings
    {
        /// <summary>
        /// Used by serializers, which create an empty object and then fill in the members.
        /// </summary>
        [UsedImplicitly]
        protected AppleWalletProgramSettings()
        {
        }

        /// <summary>
        /// Copies each argument as given with no checks, so null strings and arrays are accepted.
        /// </summary>
        public AppleWalletProgramSettings(
            string organizationName,
            string description,
            string logoText,
            string balanceChangedTemplate,
            AppleWalletBarcode[] barcodes,
            string backgroundColor,
            string foregroundColor,
            string labelColor,
            AppleWalletField[] fields,
            AndroidPassType androidPassType,
            AppleWalletLocation[] locations,
            string phoneNumberFormat,
            string consentPersonalDataUrl,
            string policyPersonalDataUrl)
        {
            OrganizationName = organizationName;
            Description = description;
            LogoText = logoText;
            BalanceChangedTemplate = balanceChangedTemplate;
            Barcodes = barcodes;
            BackgroundColor = backgroundColor;
            ForegroundColor = foregroundColor;
            LabelColor = labelColor;
            Fields = fields;
            AndroidPassType = androidPassType;
            Locations = locations;
            PhoneNumberFormat = phoneNumberFormat;
            ConsentPersonalDataUrl = consentPersonalDataUrl;
            PolicyPersonalDataUrl = policyPersonalDataUrl;
        }

        /// <summary>
        /// Marked required in the data contract, like every member down to Fields.
        /// </summary>
        [DataMember(Name = "organizationName", IsRequired = true)]
        public string OrganizationName { get; protected set; }

        [DataMember(Name = "description", IsRequired = true)]
        public string Description { get; protected set; }

        [DataMember(Name = "logoText", IsRequired = true)]
        public string LogoText { get; protected set; }

        [DataMember(Name = "balanceChangedTemplate", IsRequired = true)]
        public string BalanceChangedTemplate { get; protected set; }

        [DataMember(Name = "barcodes", IsRequired = true)]
        public AppleWalletBarcode[] Barcodes { get; protected set; }

        [DataMember(Name = "backgroundColor", IsRequired = true)]
        public string BackgroundColor { get; protected set; }

        [DataMember(Name = "foregroundColor", IsRequired = true)]
        public string ForegroundColor { get; protected set; }

        [DataMember(Name = "labelColor", IsRequired = true)]
        public string LabelColor { get; protected set; }

        [DataMember(Name = "fields", IsRequired = true)]
        public AppleWalletField[] Fields { get; protected set; }

        /// <summary>
        /// Nullable although the constructor takes a non-nullable value. JSON without this optional
        /// key leaves it null, while constructed instances always have a value.
        /// </summary>
        [DataMember(Name = "androidPassType", IsRequired = false)]
        public AndroidPassType? AndroidPassType { get; protected set; }

        /// <summary>
        /// Optional, like the three string members after it. Stored JSON without these keys leaves
        /// them null.
        /// </summary>
        [DataMember(Name = "locations", IsRequired = false)]
        public AppleWalletLocation[] Locations { get; protected set; }

        [DataMember(Name = "phoneNumberFormat", IsRequired = false)]
        public string PhoneNumberFormat { get; protected set; }

        [DataMember(Name = "consentPersonalDataUrl", IsRequired = false)]
        public string ConsentPersonalDataUrl { get; protected set; }

        [DataMember(Name = "policyPersonalDataUrl", IsRequired = false)]
        public string PolicyPersonalDataUrl { get; protected set; }
    }
}
