/*
 * Holds a request to import coupons from a delimited file for an organization or network. It also
 * carries the shared parsing rules: date formats, length limits, allowed-character patterns for
 * prefixes and numbers, and the expected column names. These rules are public static members, so
 * an importer can check input against them without creating an instance.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data.Settings;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Coupons {

    [DataContract]
    [ProtoContract]
    public class ImportCouponsRequest {
        public const string DateFormat = "dd.MM.yyyy";
        public const string DateTimeFormat = "dd.MM.yyyy HH:mm";
        public const int SeriesNameMaxLength = 255;
        public const int PrefixMaxLength = 20;
        public const int NumberMaxLength = 40;
        /// <summary>
        /// Both patterns are built once when the type initializes. For PrefixMaxLength 20 the
        /// template gives ^[A-Za-z0-9-]{0,20}$, which allows only Latin letters, digits and
        /// hyphens, up to 20 characters, and accepts an empty string.
        /// </summary>
        public static readonly string PrefixRegex = GenerateNumberTemplate(PrefixMaxLength);
        public static readonly string FullNumberRegex = GenerateNumberTemplate(NumberMaxLength);
        public const string FieldSeries = "series";
        public const string FieldNumber = "number";
        public const string FieldActivated = "activated";
        public const string FieldActivationDate = "activation_date";
        public const string FieldMultiUse = "multi_use";
        public const string FieldDeleted = "deleted";

        public ImportCouponsRequest() {
        }

        public ImportCouponsRequest(Guid organizationOrNetworkId, string couponsFile, string encoding, char separator, EmailRecipients emailSettings, ImportCouponsMode importCouponsMode, bool stopOnErrors, string userName) {
            OrganizationOrNetworkId = organizationOrNetworkId;
            CouponsFile = couponsFile;
            // The argument named encoding is stored in CultureName.
            CultureName = encoding;
            Separator = separator;
            UserName = userName;
            EmailSettings = emailSettings;
            ImportCouponsMode = importCouponsMode;
            StopOnErrors = stopOnErrors;
        }

        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public Guid OrganizationOrNetworkId { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public string CouponsFile { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public string CultureName { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public char Separator { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(5, IsRequired = true)]
        public string UserName { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(6, IsRequired = true)]
        public EmailRecipients EmailSettings { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(7, IsRequired = true)]
        public ImportCouponsMode ImportCouponsMode { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(8, IsRequired = true)]
        public bool StopOnErrors { get; set; }

        private static string GenerateNumberTemplate(int maxLength) {
            // Doubled braces in the interpolated string emit literal braces, so maxLength becomes
            // the upper bound of the {0,n} quantifier. The verbatim prefix keeps the pattern text
            // exactly as written.
            return $@"^[A-Za-z0-9-]{{0,{maxLength}}}$";
        }
    }
}
