/*
 * Maps each setting key, written as "Area.Name", to the BizSettingType that says how that
 * setting's stored value is to be read. The value types include plain Int, Bool and String, text
 * holding a time, lists of CRM ids, logins or company ids, and structured kinds such as batch
 * sizes, lock timeouts, rate limit chains and encryption parameters. The table is built once when
 * the type initializes and is only read after that.
 */
using System.Collections.Generic;
namespace jalneLio.Service.Contracts.Data.BizSettings
{
	/// <summary>
	/// The class holds no instance state. Every lookup goes through the static SettingsTypes table.
	/// </summary>
	public class BizSettingTypeMapper
	{
		/// <summary>
		/// The collection initializer calls Add for each pair, so a duplicated key throws while the
		/// type initializes and makes the whole class unusable. The default string comparer is
		/// used, so lookups are exact and case-sensitive. For example,
		/// "PosSync.MinimalContractsVersion" yields BizSettingType.Int, while
		/// "posSync.minimalContractsVersion" is not found. In that case TryGetValue returns false
		/// and the indexer throws KeyNotFoundException. Exposing the table as IReadOnlyDictionary
		/// gives callers only lookup members.
		/// </summary>
		public static readonly IReadOnlyDictionary<string, BizSettingType> SettingsTypes = new Dictionary<string, BizSettingType>
		{
			{"ActiveTasks.ContinueImportInBackgroundTimeout", BizSettingType.Int},
			{"Archive.CalculateCountersBatchSize", BizSettingType.Int},
			{"Archive.CalculateCountersWaitCompanyLockTimeOutMs", BizSettingType.Int},
			{"Archive.CalculateCountersJobTimeoutSeconds", BizSettingType.Int},
			{"Archive.DataDeletionBatchSize", BizSettingType.Int},
			{"Archive.DataDeletionJobTimeoutSeconds", BizSettingType.Int},
			{"Archive.DataDeletionWaitCompanyLockTimeOutMs", BizSettingType.Int},
			{"Archive.StatisticsGatheringJobTimeoutSeconds", BizSettingType.Int},
			{"Certificates.AllowImport", BizSettingType.Bool},
			{"CityExchange.BlacklistCrmIds", BizSettingType.ListOfCrmIds},
			{"ClearSentSystemEvents.BatchSizeSystemEvent", BizSettingType.Int},
			{"ClearSentSystemEvents.BatchSizeSystemEventChangedEntity", BizSettingType.Int},
			{"ClearSentSystemEvents.TimeIntervalInMinutes", BizSettingType.Int},
			{"CustomersControllerSettings.CreateOrUpdateGuestResultMode", BizSettingType.CreateOrUpdateGuestResultMode},
			{"CompanyExport.CompressData", BizSettingType.Bool},
            { "CompanyExport.ContinuousDataReadingEnabled", BizSettingType.Bool },
			{"CompanyExport.SpecificBatchSizes", BizSettingType.CompanyExportBatchSizes},
			{"CompanyImport.ApiLoginsToRemap", BizSettingType.ListOfLogins},
			{"CompanyImport.BatchedImportEnabled", BizSettingType.Bool},
			{"CompanyImport.BatchedImportMode", BizSettingType.Int},
			{"CompanyImport.OnError.CompaniesToLogPacketData", BizSettingType.ListOfCompanyIds},
			{
				"CompanyImport.OnError.CompaniesToLogPacketDataByDataType", BizSettingType.CompanyImportLogByDataTypes
			},
			{"CompanyImport.DirtyReadForExistsCheckEnabled", BizSettingType.Bool},
			{"Coupons.AllowImport", BizSettingType.Bool},
			{"CustomersExchange.BlacklistCrmIds", BizSettingType.ListOfCrmIds},
			{"Database.DefragmentationJobTimeoutMinutes", BizSettingType.Int},
			{"LegalEntity.SmsProviderConfiguration.Encryption", BizSettingType.EncryptionParameters},
			{"ExcludeGuestsFromProgram.BatchSize", BizSettingType.Int},
			{"ExcludeGuestsFromProgram.GuestsThresholdToUseCompanyLock", BizSettingType.Int},
			{"ExcludeGuestsFromProgram.LockWaitTimeoutSeconds", BizSettingType.Int},
			{"ExcludeGuestsFromProgram.NotifyChangeParticipationListeners", BizSettingType.Bool},
			{"ExcludeGuestsFromProgram.TerminateOnErrors", BizSettingType.Bool},
			{"ExcludeGuestsFromProgram.UseCompanyLock", BizSettingType.Bool},
			{"GuestCategories.ExclusionsForGuestCategoriesCountLimit", BizSettingType.ListOfCompanyIds},
			{"GuestCategories.MinGuestsCountToDeleteToCreateScheduledTask", BizSettingType.Int},
			{"GuestsList.BlacklistCrmIds", BizSettingType.ListOfCrmIds},
			{"BraratroWallet.ReturnUnmodifiedData", BizSettingType.Int},
			{"BraratroWallet.UseUnifiedRegistrationLink", BizSettingType.Bool},
			{"Nomenclature.WarmupCrmIds", BizSettingType.ListOfCrmIds},
			{"Nomenclature.WarmupEnabled", BizSettingType.Bool},
            { "CacheWarmup.DalsEnabled", BizSettingType.Bool},
			{"PaymentConditions.CheckAllConditions", BizSettingType.Bool},
			{"PeriodicActions.CompanyIdsForBatchExecution", BizSettingType.ListOfCompanyIds},
            {"PeriodicActions.DetailedLoggingEnabled", BizSettingType.Bool},
			{"PosSync.CompanyIdsToUseSingleLock", BizSettingType.ListOfCompanyIds},
			{"PosSync.ReadMarketingCampaignsDataFromCache", BizSettingType.Bool},
			{"PosSync.ExclusiveSyncCompanies", BizSettingType.ListOfCompanyIds},
			{"PosSync.MinimalContractsVersion", BizSettingType.Int},
			{"PosSync.SyncCompanyLockWaitTimeout", BizSettingType.SyncCompanyLockWaitTimeout},
			{
				"PosSync.IncrementalGuestCounterPosFirstThreshold", BizSettingType.GuestCounterPosFirstThreshold
			},
			{"PosSync.UseAsyncSynchronizeRaw", BizSettingType.Bool},
			{"PosSync.DirectReplyToEnabled", BizSettingType.Bool},
			{"PosUpdate.ExcludedFromUpdateVersions", BizSettingType.String},
			{"PublicApi.CompaniesToAddGuestsWithoutLock", BizSettingType.ListOfCompanyIds},
			{"PublicApi.CreateOrUpdateCustomerWaitLockTimeoutSeconds", BizSettingType.Int},
			{"PublicApi.CreateOrUpdateCustomerRequestsLimit", BizSettingType.Int},
			{"PublicApi.CreateUserWalletWhenRefill", BizSettingType.Bool},
			{"RabbitMq.UseAsyncDispatch", BizSettingType.Bool},
			{"RecalculateCounters.Scheduled.CompaniesToLogExecutionTime", BizSettingType.ListOfCompanyIds},
			{"RecalculateCounters.UseSqlDbRecalculation", BizSettingType.Bool},
			{"Reports.BirthdayRemindReportEmailBodyLimit", BizSettingType.Int},
			{"Reports.CertificateReportLimiterEnabled", BizSettingType.Bool},
			{"Reports.CertificateReportCommonRequestsLimit", BizSettingType.Int},
			{"Reports.CertificateReportHeavyRequestsLimit", BizSettingType.Int},
			{"Reports.CouponReportLimiterEnabled", BizSettingType.Bool},
			{"Reports.CouponReportCommonRequestsLimit", BizSettingType.Int},
			{"Reports.CouponReportHeavyRequestsLimit", BizSettingType.Int},
			{"Reports.TransactionReportLimiterEnabled", BizSettingType.Bool},
			{"Reports.TransactionReportCommonRequestsLimit", BizSettingType.Int},
			{"Reports.TransactionReportHeavyRequestsLimit", BizSettingType.Int},
			{"Rms.IgnoreConsentSyncCompanyIds", BizSettingType.ListOfCompanyIds},
			{"Rms.MergeNameAndMiddleNameSyncCompanyIds", BizSettingType.ListOfCompanyIds},
			{"TransportApi.RateLimitsEnabled", BizSettingType.Bool},
			{"TransportApi.RateLimitsSettings", BizSettingType.ChainedRateLimitSettings},
			{"TransportLoyaltyInfoCachingProvider.Timeout", BizSettingType.TimeAsString}
		};
	}
}
