/*
 * Defines the dotted keys under which biz settings are stored, grouped like
 * BizSettingDescriptions. Most keys are built with nameof, so a field name and its key stay in
 * step. For example, ClearSentSystemEvents.BatchSizeSystemEvent becomes
 * "ClearSentSystemEvents.BatchSizeSystemEvent". All values are const, so they are compiled into
 * any code that uses them.
 */
using jalneLio.Service.Contracts.Data.BizSettings;

namespace jalneLio.Service.Contracts
{
    public static class BizSettingNames
    {
        public static class ClearSentSystemEvents
        {
            public const string BatchSizeSystemEvent = nameof(ClearSentSystemEvents) + "." + nameof(BatchSizeSystemEvent);
            public const string BatchSizeSystemEventChangedEntity = nameof(ClearSentSystemEvents) + "." + nameof(BatchSizeSystemEventChangedEntity);
            public const string TimeIntervalInMinutes = nameof(ClearSentSystemEvents) + "." + nameof(TimeIntervalInMinutes);
        }

        public static class CompanyExport
        {
            public const string SpecificBatchSizes = nameof(CompanyExport) + "." + nameof(SpecificBatchSizes);
        }

        public static class CompanyImport
        {
            /// <summary>
            /// Inserts ".OnError." in the middle, giving
            /// "CompanyImport.OnError.CompaniesToLogPacketData".
            /// </summary>
            public const string CompaniesToLogPacketData = nameof(CompanyImport) + ".OnError." + nameof(CompaniesToLogPacketData);
            public const string CompaniesToLogPacketDataByDataType = nameof(CompanyImport) + ".OnError." + nameof(CompaniesToLogPacketDataByDataType);
            public const string ApiLoginsToRemap = nameof(CompanyImport) + "." + nameof(ApiLoginsToRemap);
        }

        public static class Encryption
        {
            /// <summary>
            /// Only the last segment comes from nameof:
            /// "LegalEntity.SmsProviderConfiguration.Encryption".
            /// </summary>
            public const string LegalEntitySmsProviderConfiguration = "LegalEntity.SmsProviderConfiguration." + nameof(Encryption);
        }
        
        public static class RecalculateCounters
        {
            /// <summary>
            /// Here the last segment is a literal rather than the field name, giving
            /// "RecalculateCounters.Scheduled.CompaniesToLogExecutionTime", so renaming the field
            /// leaves the key unchanged.
            /// </summary>
            public const string CompaniesToLogScheduledRecalculateTime =
                nameof(RecalculateCounters) + ".Scheduled.CompaniesToLogExecutionTime";
        }
    }
}
