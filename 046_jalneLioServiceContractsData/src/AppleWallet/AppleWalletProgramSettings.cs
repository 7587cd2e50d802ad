/*
 * Visual and text settings of a wallet pass: organization name, description, logo text, a
 * balance-change template, barcodes, three color strings, fields, an Android pass type and
 * locations. The constructor sets all eleven members, and each is required under a camelCase wire
 * name.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
    [DataContract]
    public class AppleWalletProgramSettings
    {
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
            AppleWalletLocation[] locations
            )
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
        }
        /// <summary>
        /// The setter is internal, so code in this assembly can replace the name after
        /// construction; the other members use protected setters.
        /// </summary>
        [DataMember(Name = "organizationName", IsRequired = true)]
        public string OrganizationName { get; internal set; }

        [DataMember(Name = "description", IsRequired = true)]
        public string Description { get; protected set; }
        /// <summary>
        /// This attribute applies to LogoText below; the blank line does not separate them.
        /// </summary>
        [DataMember(Name = "logoText", IsRequired = true)]

        public string LogoText { get; protected set; }

        /// <summary>
        /// Stored as plain text; nothing in this type fills or checks its contents.
        /// </summary>
        [DataMember(Name = "balanceChangedTemplate", IsRequired = true)]
        public string BalanceChangedTemplate { get; protected set; }

        [DataMember(Name = "barcodes", IsRequired = true)]
        public AppleWalletBarcode[] Barcodes { get; protected set; }

        /// <summary>
        /// Colors are plain strings, and no format is checked here.
        /// </summary>
        [DataMember(Name = "backgroundColor", IsRequired = true)]
        public string BackgroundColor { get; protected set; }

        [DataMember(Name = "foregroundColor", IsRequired = true)]
        public string ForegroundColor { get; protected set; }

        [DataMember(Name = "labelColor", IsRequired = true)]
        public string LabelColor { get; protected set; }

        [DataMember(Name = "fields", IsRequired = true)]
        public AppleWalletField[] Fields { get; protected set; }

        [DataMember(Name = "androidPassType", IsRequired = true)]
        public AndroidPassType AndroidPassType { get; protected set; }

        [DataMember(Name = "locations", IsRequired = true)]
        public AppleWalletLocation[] Locations { get; protected set; }
    }
}
