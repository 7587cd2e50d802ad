/*
 * Holds the human-readable help text for each biz setting, nested by group in the same way as
 * BizSettingNames. Plain texts are const. Texts that embed a JSON example are static readonly,
 * because the example is built at type initialization by serializing sample settings with ToJson.
 * Static field initializers in a class run in textual order, so each example field must stay above
 * the description that interpolates it; otherwise it would still be null there and the description
 * would show an empty example.
 */
using jalneLio.Common;
using jalneLio.Service.Contracts.Data.BizSettings.CompanyExport;
using jalneLio.Service.Contracts.Data.BizSettings.CompanyImport;
using jalneLio.Service.Contracts.Data.BizSettings;

namespace jalneLio.Service.Contracts
{
    /// <summary>
    /// Descriptions of biz-settings
    /// </summary>
    public static class BizSettingDescriptions
    {
        public static class CompanyImport
        {
            /// <summary>
            /// Describes the value format only: ids joined by semicolons.
            /// </summary>
            public const string CompaniesToLogPacketData = "Semicolon-separated string with company ids to log packet data on import errors. Example: \"123;567;...\".";
            public const string ApiLoginsToRemap = "Semicolon-separated string with api logins that should be remapped if already exists. Example: \"braratroDeliveryMan;some@login.org;...\".";
            /// <summary>
            /// Private, so it exists only to build the public description below. It holds two
            /// sample entries with company ids 123 and 5678 and their semicolon-separated type
            /// names, serialized as a JSON array.
            /// </summary>
            private static readonly string ByDataTypeExample = new[]
                {
                    new CompaniesToLogPacketDataByDataTypeSetting
                    {
                        CompanyId = 123,
                        DataTypesString = "OrganizationExtended;JalneLioOrder;GuestCategory",
                    },

                    new CompaniesToLogPacketDataByDataTypeSetting
                    {
                        CompanyId = 5678,
                        DataTypesString = "JalneLioOrder;SpecificLoginInfo",
                    },
                }
                .ToJson();

            /// <summary>
            /// The text cites the key as CompanyImport.OnError.CompaniesToLogPacketData, which is
            /// the same string BizSettingNames.CompanyImport.CompaniesToLogPacketData builds.
            /// Renaming that field changes both the key and this text through nameof.
            /// </summary>
            public static readonly string CompaniesToLogPacketDataByDataType = $"Array of (companyId + typeNames) pairs. Example: {ByDataTypeExample}. NOTE: This setting is ignored if company is not mentioned in CompanyImport.OnError.{nameof(CompaniesToLogPacketData)} list.";
        }

        public static class CompanyExport
        {
            /// <summary>
            /// Two sample entries pair company ids with batch sizes of 1000 and 20. It must stay
            /// above SpecificBatchSizes, which reads it during initialization.
            /// </summary>
            private static readonly string SpecificBatchSizesExample = new[]
                {
                    new SpecificBatchSizesSetting
                    {
                        CompanyId = 123,
                        BatchSize = 1000,
                    },

                    new SpecificBatchSizesSetting
                    {
                        CompanyId = 5678,
                        BatchSize = 20,
                    },
                }
                .ToJson();

            public static readonly string SpecificBatchSizes = $"Array of (companyId + bathSize) pairs with specific batch size for company export. Example: {SpecificBatchSizesExample}.";
        }

        public static class Encryption
        {
            /// <summary>
            /// Two sample EncryptionParameters with ids 1 and 2, each also given two short strings,
            /// serialized to JSON for the description below.
            /// </summary>
            private static readonly string EncryptionParametersExample = new[]
            {
                new EncryptionParameters(1, "5QH6", "tX6z"),
                new EncryptionParameters(2, "Ab8Z", "msR4")
            }.ToJson();

            /// <summary>
            /// For the example shown, the entry with id 2 is the highest and is the one described
            /// as used for encryption; id 1 is described as used only for decryption.
            /// </summary>
            public static readonly string DescriptionForLegalEntitySmsProviderConfiguration =
                $"Encryption/decryption parameters. Parameter with the highest id will be used for encryption and decryption, other will be used for decryption only. Example:{EncryptionParametersExample}";
        }

        public static class ClearSentSystemEvents
        {
            /// <summary>
            /// The three texts in this group describe numeric values: two batch sizes and an
            /// interval in minutes.
            /// </summary>
            public const string BatchSizeSystemEvent = "Batch size for systemevent cleaning.";
            public const string BatchSizeSystemEventChangedEntity = "Batch size for SystemEventChangedEntity cleaning.";
            public const string TimeIntervalInMinutes = "Time interval in minutes for ClearSentSystemEventsJob.";
        }

        public static class RecalculateCounters
        {
            /// <summary>
            /// Uses the same semicolon-separated id format as CompaniesToLogPacketData.
            /// </summary>
            public const string CompaniesToLogScheduledRecalculateTime = "Semicolon-separated string with company ids to log scheduled counters recalculation time. Example: \"123;567;...\".";
        }
    }
}
