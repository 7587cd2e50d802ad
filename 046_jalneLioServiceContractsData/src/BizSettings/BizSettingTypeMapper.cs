/*
 * Maps each known business setting key string to the BizSettingType that says how its value is
 * shaped. The map is one static read-only table built when the type is initialized.
 */
using System.Collections.Generic;

namespace jalneLio.Service.Contracts.Data.BizSettings
{
    /// <summary>
    /// Keys compare with the default ordinal, case-sensitive string comparer, so a lookup must
    /// match the spelling exactly. A duplicate key in the initializer would throw when the table is
    /// built.
    /// </summary>
    public class BizSettingTypeMapper
    {
        /// <summary>
        /// SettingKey - BizSettingType
        /// </summary>
        public static readonly IReadOnlyDictionary<string, BizSettingType> SettingsTypes = new Dictionary<string, BizSettingType>
        {
            {"CompanyExport.SpecificBatchSizes", BizSettingType.CompanyExportBatchSizes},
            {"CompanyImport.OnError.CompaniesToLogPacketData", BizSettingType.ListOfCompanyIds},
            {"CompanyImport.OnError.CompaniesToLogPacketDataByDataType", BizSettingType.CompanyImportLogByDataTypes},
            {"CompanyImport.ApiLoginsToRemap", BizSettingType.ListOfLogins},

            {"ClearSentSystemEvents.BatchSizeSystemEvent", BizSettingType.Int},
            {"ClearSentSystemEvents.BatchSizeSystemEventChangedEntity", BizSettingType.Int},
            {"ClearSentSystemEvents.TimeIntervalInMinutes", BizSettingType.Int},
            {"RecalculateCounters.Scheduled.CompaniesToLogExecutionTime", BizSettingType.ListOfCompanyIds},
            {"LegalEntity.SmsProviderConfiguration.Encryption", BizSettingType.EncryptionParameters},
        };
    }
}
