using System;
using System.Runtime.CompilerServices;

namespace jalneLio.Service.Contracts
{
	/// <summary>
	/// Each key is built as "Group.Name" from the nested class name and the constant name, so
	/// renaming either changes the stored key.
	/// </summary>
	public static class BizSettingNames
	{
		/// <summary>
		/// The separator inside every key; changing it changes every key at once.
		/// </summary>
		private const string Delim = ".";

		public static class ActiveTasks
		{
			/// <summary>Формат - TimeOnly.ToString("O").</summary>
			public const string ContinueImportInBackgroundTimeout = nameof(ActiveTasks) + Delim + nameof(ContinueImportInBackgroundTimeout);
		}

		public static class Archive
		{
			/// <summary>
			/// A batch size key under the "Archive" group; the value type is not fixed here.
			/// </summary>
			public const string CalculateCountersBatchSize = nameof(Archive) + Delim + nameof (CalculateCountersBatchSize);
			public const string CalculateCountersJobTimeoutSeconds = nameof(Archive) + Delim + nameof(CalculateCountersJobTimeoutSeconds);
			public const string CalculateCountersWaitCompanyLockTimeOutMs = nameof(Archive) + Delim + nameof(CalculateCountersWaitCompanyLockTimeOutMs);
			public const string DataDeletionBatchSize = nameof(Archive) + Delim + nameof(DataDeletionBatchSize);
			public const string DataDeletionJobTimeoutSeconds = nameof(Archive) + Delim + nameof(DataDeletionJobTimeoutSeconds);
			public const string DataDeletionWaitCompanyLockTimeOutMs = nameof(Archive) + Delim + nameof(DataDeletionWaitCompanyLockTimeOutMs);
			public const string StatisticsGatheringJobTimeoutSeconds = nameof(Archive) + Delim + nameof(StatisticsGatheringJobTimeoutSeconds);
		}

		public static class CacheWarmup
		{
			public const string DalsEnabled = nameof(CacheWarmup) + Delim + nameof (DalsEnabled);
		}

		public static class Certificates
		{
			public const string AllowImport = nameof (Certificates) + Delim + nameof (AllowImport);
		}

		public static class CityExchange
		{
			/// <summary>
			/// Same constant name as in CustomersExchange and GuestsList; the group prefix keeps
			/// the keys distinct.
			/// </summary>
			public const string BlacklistCrmIds = nameof (CityExchange) + Delim + nameof (BlacklistCrmIds);
		}

		public static class ClearSentSystemEvents
		{
			public const string BatchSizeSystemEvent = nameof(ClearSentSystemEvents) + Delim + nameof(BatchSizeSystemEvent);
			public const string BatchSizeSystemEventChangedEntity = nameof(ClearSentSystemEvents) + Delim + nameof(BatchSizeSystemEventChangedEntity);
			public const string TimeIntervalInMinutes = nameof(ClearSentSystemEvents) + Delim + nameof(TimeIntervalInMinutes);
		}

		public static class CompanyExport
		{
			public const string CompressData = nameof(CompanyExport) + Delim + nameof(CompressData);
			public const string ContinuousDataReadingEnabled = nameof(CompanyExport) + Delim + nameof(ContinuousDataReadingEnabled);
			public const string SpecificBatchSizes = nameof(CompanyExport) + Delim + nameof(SpecificBatchSizes);
		}

		public static class CompanyImport
		{
			public const string ApiLoginsToRemap = nameof(CompanyImport) + Delim + nameof(ApiLoginsToRemap);
			public const string BatchedImportEnabled = nameof(CompanyImport) + Delim + nameof(BatchedImportEnabled);
			public const string BatchedImportMode = nameof(CompanyImport) + Delim + nameof(BatchedImportMode);
			/// <summary>
			/// Adds an extra "OnError" segment, so the key is
			/// "CompanyImport.OnError.CompaniesToLogPacketData" rather than two-part.
			/// </summary>
			public const string CompaniesToLogPacketData = nameof(CompanyImport) + Delim + "OnError" + Delim + nameof(CompaniesToLogPacketData);
			/// <summary>
			/// Also sits under the "OnError" segment:
			/// "CompanyImport.OnError.CompaniesToLogPacketDataByDataType".
			/// </summary>
			public const string CompaniesToLogPacketDataByDataType = nameof(CompanyImport) + Delim + "OnError" + Delim + nameof(CompaniesToLogPacketDataByDataType);
			public const string DirtyReadForExistsCheckEnabled = nameof(CompanyImport) + Delim + nameof(DirtyReadForExistsCheckEnabled);
		}

		public static class Coupons
		{
			public const string AllowImport = nameof (Coupons) + Delim + nameof (AllowImport);
		}

		public static class CustomersControllerSettings
		{
			/// <summary>Настройка параметра "Режим работы алгоритма создания/обновления гостя".</summary>
			public const string CreateOrUpdateGuestResultMode = nameof (CustomersControllerSettings) + Delim + nameof (CreateOrUpdateGuestResultMode);
		}

		public static class CustomersExchange
		{
			public const string BlacklistCrmIds = nameof (CustomersExchange) + Delim + nameof (BlacklistCrmIds);
		}

		public static class Database
		{
			public const string DefragmentationJobTimeoutMinutes = nameof (Database) + Delim + nameof (DefragmentationJobTimeoutMinutes);
		}

		public static class Encryption
		{
			/// <summary>
			/// Built in reverse order from the others, giving
			/// "LegalEntity.SmsProviderConfiguration.Encryption"; the class name comes last, not
			/// first.
			/// </summary>
			public const string LegalEntitySmsProviderConfiguration = "LegalEntity" + Delim + "SmsProviderConfiguration" + Delim + nameof (Encryption);
		}

		public static class ExcludeGuestsFromProgram
		{
			public const string BatchSize = nameof (ExcludeGuestsFromProgram) + Delim + nameof (BatchSize);
			/// <summary>
			/// Pairs with UseCompanyLock; the names alone do not show how the two combine.
			/// </summary>
			public const string GuestsThresholdToUseCompanyLock = nameof (ExcludeGuestsFromProgram) + Delim + nameof (GuestsThresholdToUseCompanyLock);
			public const string LockWaitTimeoutSeconds = nameof (ExcludeGuestsFromProgram) + Delim + nameof (LockWaitTimeoutSeconds);
			public const string NotifyChangeParticipationListeners = nameof (ExcludeGuestsFromProgram) + Delim + nameof (NotifyChangeParticipationListeners);
			public const string UseCompanyLock = nameof (ExcludeGuestsFromProgram) + Delim + nameof (UseCompanyLock);
			public const string TerminateOnErrors = nameof (ExcludeGuestsFromProgram) + Delim + nameof (TerminateOnErrors);
		}

		public static class GuestCategories
		{
			/// <summary>Лимит на количество исключений для категории гостя.</summary>
			public const string ExclusionsForGuestCategoriesCountLimit = nameof (GuestCategories) + Delim + nameof (ExclusionsForGuestCategoriesCountLimit);
			/// <summary>Минимальное количество гостей, для которого создаётся запланированная задача на удаление категории гостей у них прив удалении этой категории как объекта.</summary>
			public const string MinGuestsCountToDeleteToCreateScheduledTask = nameof (GuestCategories) + Delim + nameof (MinGuestsCountToDeleteToCreateScheduledTask);
		}

		public static class GuestsList
		{
			public const string BlacklistCrmIds = nameof (GuestsList) + Delim + nameof (BlacklistCrmIds);
		}

		public static class BraratroWallet
		{
			/// <summary>Использовать единую ссылку для регистрации гостя, без учета того, где он проводился.</summary>
			public const string UseUnifiedRegistrationLink = nameof (BraratroWallet) + Delim + nameof (UseUnifiedRegistrationLink);
			/// <summary>Использовать созданные напрямую POST api/app_market/wallet/create-pass данные без какой-либо подготовки, включая сборку nonce.</summary>
			public const string ReturnUnmodifiedData = nameof (BraratroWallet) + Delim + nameof (ReturnUnmodifiedData);
		}

		public static class Nomenclature
		{
			public const string WarmupCrmIds = nameof (Nomenclature) + Delim + nameof (WarmupCrmIds);
			public const string WarmupEnabled = nameof (Nomenclature) + Delim + nameof (WarmupEnabled);
		}

		public static class PaymentConditions
		{
			public const string CheckAllConditions = nameof (PaymentConditions) + Delim + nameof (CheckAllConditions);
		}

		public static class PeriodicActions
		{
			/// <summary>
			/// Настройка позволяющая запускать расчет периодических действий для указанных компаний одновременно в один поток.
			/// </summary>
			public const string CompanyIdsForBatchExecution = nameof(PeriodicActions) + Delim + nameof(CompanyIdsForBatchExecution);

			/// <summary>
			/// Key "PeriodicActions.DetailedLoggingEnabled".
			/// </summary>
			public const string DetailedLoggingEnabled = nameof(PeriodicActions) + Delim + nameof(DetailedLoggingEnabled);
		}

		public static class PosSync
		{
			/// <summary>Настройка позволяющая использовать асинхронный метод синхронизации.</summary>
			public const string UseAsyncSynchronizeRaw = nameof (PosSync) + Delim + nameof (UseAsyncSynchronizeRaw);

			/// <summary>Настройка позволяющая использовать единую блокировки для указанных компаний при синхронизации.</summary>
			public const string CompanyIdsToUseSingleLock = nameof (PosSync) + Delim + nameof (CompanyIdsToUseSingleLock);

			/// <summary>Настройка позволяющая выполнять синхронизацию точек системы для компаний если у текущей выполняется синхронизация.</summary>
			public const string ExclusiveSyncCompanies = nameof (PosSync) + Delim + nameof (ExclusiveSyncCompanies);

			/// <summary>Настройка позволяет читать данные об участии в маркетинговых кампаниях из кеша во время выполнения синхронизации.</summary>
			public const string ReadMarketingCampaignsDataFromCache = nameof (PosSync) + Delim + nameof (ReadMarketingCampaignsDataFromCache);

			/// <summary>Настройка определяет версию контрактов, ниже которой биз не будет запускать синхронизацию.</summary>
			public const string MinimalContractsVersion = nameof(PosSync) + Delim + nameof(MinimalContractsVersion);

			/// <summary>Время ожидания доступа к синхронизации для компании.</summary>
			public const string SyncCompanyLockWaitTimeout = nameof (PosSync) + Delim + nameof (SyncCompanyLockWaitTimeout);

			/// <summary>
			/// Key "PosSync.IncrementalGuestCounterPosFirstThreshold", while BizSettingType's
			/// member is named GuestCounterPosFirstThreshold without the prefix.
			/// </summary>
			public const string IncrementalGuestCounterPosFirstThreshold = nameof(PosSync) + Delim + nameof(IncrementalGuestCounterPosFirstThreshold);

			/// <summary>
			/// Key "PosSync.DirectReplyToEnabled".
			/// </summary>
			public const string DirectReplyToEnabled = nameof(PosSync) + Delim + nameof(DirectReplyToEnabled);
		}

		public static class PosUpdate
		{
			public const string ExcludedFromUpdateVersions = nameof (PosUpdate) + Delim + nameof (ExcludedFromUpdateVersions);
		}

		public static class PublicApi
		{
			/// <summary>
			/// Key "PublicApi.CompaniesToAddGuestsWithoutLock".
			/// </summary>
			public const string CompaniesToAddGuestsWithoutLock = nameof(PublicApi) + Delim + nameof(CompaniesToAddGuestsWithoutLock);

			/// <summary>
			/// Таймаут ожидания на блокировках при регистрации гостей
			/// </summary>
			public const string CreateOrUpdateCustomerWaitLockTimeoutSeconds = nameof(PublicApi) + Delim + nameof(CreateOrUpdateCustomerWaitLockTimeoutSeconds);

			/// <summary>
			/// Key "PublicApi.CreateOrUpdateCustomerRequestsLimit".
			/// </summary>
			public const string CreateOrUpdateCustomerRequestsLimit = nameof(PublicApi) + Delim + nameof(CreateOrUpdateCustomerRequestsLimit);

			/// <summary>
			/// Настройка, определяющая необходимость создавать кошелек гостю,
			/// которому пополняется баланс кошелька через публичный метод PublicApiService.CreateOrRefillUserWallet,
			/// в том случае, если его аккаунт не содержит кошелька.
			/// </summary>
			public const string CreateUserWalletWhenRefill = nameof(PublicApi) + Delim + nameof(CreateUserWalletWhenRefill);
		}

		public static class RabbitMq
		{
			/// <summary>
			/// Позволяет использовать асинхронный метод рассылки сообщений.
			/// </summary>
			public const string UseAsyncDispatch = nameof (RabbitMq) + Delim + nameof (UseAsyncDispatch);
		}

		public static class RecalculateCounters
		{
			/// <summary>
			/// The key text does not follow the constant name: it is
			/// "RecalculateCounters.Scheduled.CompaniesToLogExecutionTime", so searching for the
			/// constant name in stored settings finds nothing.
			/// </summary>
			public const string CompaniesToLogScheduledRecalculateTime = nameof (RecalculateCounters) + Delim + "Scheduled" + Delim + "CompaniesToLogExecutionTime";
			public const string UseSqlDbRecalculation = nameof (RecalculateCounters) + Delim + nameof (UseSqlDbRecalculation);
		}

		public static class Reports
		{
			public const string BirthdayRemindReportEmailBodyLimit = nameof(Reports) + Delim + nameof(BirthdayRemindReportEmailBodyLimit);

			/* Общая настройка cертификатов */
			public const string CertificateReportLimiterEnabled = nameof(Reports) + Delim + nameof(CertificateReportLimiterEnabled);

			/// <summary>Лимит на итоговая скорость в запросах в секунду</summary>
			public const string CertificateReportCommonRequestsLimit = nameof(Reports) + Delim + nameof(CertificateReportCommonRequestsLimit);

			/// <summary>Лимит на скорость в запросах в секунду тяжелых запросов</summary>
			public const string CertificateReportHeavyRequestsLimit = nameof(Reports) + Delim + nameof(CertificateReportHeavyRequestsLimit);

			/* Общая настройка купонов */
			public const string CouponReportLimiterEnabled = nameof(Reports) + Delim + nameof(CouponReportLimiterEnabled);

			/// <summary>Лимит на итоговая скорость в запросах в секунду</summary>
			public const string CouponReportCommonRequestsLimit = nameof(Reports) + Delim + nameof(CouponReportCommonRequestsLimit);

			/// <summary>Лимит на скорость в запросах в секунду тяжелых запросов</summary>
			public const string CouponReportHeavyRequestsLimit = nameof(Reports) + Delim + nameof(CouponReportHeavyRequestsLimit);
			/// <summary>
			/// The transaction report keys follow the same Enabled / CommonRequestsLimit /
			/// HeavyRequestsLimit trio as the certificate and coupon report keys.
			/// </summary>
			public const string TransactionReportLimiterEnabled = nameof (Reports) + Delim + nameof (TransactionReportLimiterEnabled);
			public const string TransactionReportCommonRequestsLimit = nameof (Reports) + Delim + nameof (TransactionReportCommonRequestsLimit);
			public const string TransactionReportHeavyRequestsLimit = nameof (Reports) + Delim + nameof (TransactionReportHeavyRequestsLimit);
		}

		public static class Rms
		{
			/// <summary>Список компаний, для которых предварительная проверка Согласий не выполняется (для тестирования).</summary>
			public const string IgnoreConsentSyncCompanyIds = nameof (Rms) + Delim + nameof (IgnoreConsentSyncCompanyIds);

			/// <summary>Список компаний, для которых нужно прививедение Name и MiddleName к формату Name в Rms</summary>
			public const string MergeNameAndMiddleNameSyncCompanyIds = nameof (Rms) + Delim + nameof (MergeNameAndMiddleNameSyncCompanyIds);
		}

		public static class TransportApi
		{
			public const string RateLimitsEnabled = nameof (TransportApi) + Delim + nameof (RateLimitsEnabled);
			/// <summary>
			/// Key "TransportApi.RateLimitsSettings", used together with RateLimitsEnabled.
			/// </summary>
			public const string RateLimitsSettings = nameof (TransportApi) + Delim + nameof (RateLimitsSettings);
		}
		
		public static class TransportLoyaltyInfoCachingProvider
		{
			/// <summary>
			/// Key "TransportLoyaltyInfoCachingProvider.Timeout"; the unit is not given by the
			/// name.
			/// </summary>
			public const string Timeout = nameof (TransportLoyaltyInfoCachingProvider) + Delim + nameof (Timeout);
		}
	}
}
