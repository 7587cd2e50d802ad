/*
 * Holds the human-readable descriptions of business settings, one string per setting, grouped into
 * nested static classes by feature area. Most are compile-time constants. The few that carry a
 * JSON example are static readonly, because building the example means creating settings objects
 * and serializing them with ToJson at run time. Each example sits in a private field declared just
 * before the public description that interpolates it, and that order matters: static field
 * initializers run in textual order, so a description declared first would read a null example.
 * Each nested class is initialized separately, on its own first use.
 */
using System.Collections.Generic;
using System.Linq;
using Loyalty.Common.Limits;
using jalneLio.Common;
using jalneLio.Common.Enums.Api;
using jalneLio.Service.Contracts.Data.BizSettings;
using jalneLio.Service.Contracts.Data.BizSettings.CompanyExport;
using jalneLio.Service.Contracts.Data.BizSettings.CompanyImport;

namespace jalneLio.Service.Contracts
{
  /// <summary>
  /// Every public member is a string. The private fields exist only to feed one example each into
  /// the description that follows them.
  /// </summary>
  public static class BizSettingDescriptions
  {
    public static class TransportApi
    {
      /// <summary>
      /// Const strings are copied into the assemblies that use them, so a changed text reaches
      /// those callers only after they are rebuilt. The static readonly descriptions are read at
      /// run time.
      /// </summary>
      public const string RateLimitsEnabled = "Bool value. Are rate limits enabled for transport API.";
      /// <summary>
      /// Builds seven sample entries for i = 1..7 so that every field varies. RequestLimit is 200·i
      /// and TimeIntervalInSeconds is 60·i, so i = 1 gives 200 requests per 60 s and i = 7 gives
      /// 1400 per 420 s. Mode switches from Smooth to Strict at i = 4, and only i = 5..7 get the
      /// time-window string. BanTimeInSeconds is 0 for i = 1 and 2, then 1000·i, e.g. 3000 for i =
      /// 3.
      /// </summary>
      private static readonly string RateLimitSettingsExample = Enumerable.Range(1, 7).Select(i => new RateLimitSettings
      {
        RequestLimit = i * 200,
        TimeIntervalInSeconds = i * 60,
        Mode = i >= 4 ? RateLimiterMode.Strict : RateLimiterMode.Smooth,
        TimeWindow = i >= 5 ? "00:00-1:00;04:00-05:00 06:00-07:00" : string.Empty,
        BanTimeInSeconds = i < 3 ? 0 : 1000 * i
      }).ToJson();
      /// <summary>
      /// The Mode part lists RateLimiterMode at type initialization, keying each member by its
      /// integer value and name joined by " - ", with the member itself as the value, so new enum
      /// members appear without editing this text. ToDictionary throws on a repeated key, and any
      /// exception raised here surfaces as a TypeInitializationException on first access to a
      /// TransportApi member.
      /// </summary>
      public static readonly string RateLimitsSettings = $"Transport API rate limits JSON-serialized IEnumerable<RateLimitSettings>. Example: {RateLimitSettingsExample}. Mode: {typeof(RateLimiterMode).GetEnumValues().Cast<RateLimiterMode>().ToDictionary(mode => $"{((int)mode)} - {mode}").ToJson()}.";
    }

    public static class CompanyImport
    {
      /// <summary>
      /// This list also gates CompaniesToLogPacketDataByDataType below: per that description, a
      /// company entry there is ignored unless its id also appears here.
      /// </summary>
      public const string CompaniesToLogPacketData = "Semicolon-separated string with company ids to log packet data on import errors. Example: \"123;567;...\".";
      public const string DirtyReadForExistsCheckEnabled = "Boolean. Enables dirty reads to check if data exists in db.";
      public const string BatchedImportEnabled = "Boolean. Enables import data in batched mode.";
      /// <summary>
      /// BatchedImportEnabled turns batching on; this integer picks one of the four listed kinds,
      /// whose codes run 0 to 3.
      /// </summary>
      public const string BatchedImportMode = "Integer. Sets batched import mode kind: 0 - Default, 1 - PackOfRequests, 2 - BulkInsert, 3 - SqlBulkCopy.";
      public const string ApiLoginsToRemap = "Semicolon-separated string with api logins that should be remapped if already exists. Example: \"braratroDeliveryMan;some@login.org;...\".";

      /// <summary>
      /// Two sample entries. DataTypesString packs several type names into one semicolon-separated
      /// string: three names for company 123 and two for company 5678.
      /// </summary>
      private static readonly string ByDataTypeExample = new[]
      {
        new CompaniesToLogPacketDataByDataTypeSetting
        {
          CompanyId = 123,
          DataTypesString = "OrganizationExtended;JalneLioOrder;GuestCategory"
        },
        new CompaniesToLogPacketDataByDataTypeSetting
        {
          CompanyId = 5678,
          DataTypesString = "JalneLioOrder;SpecificLoginInfo"
        }
      }.ToJson();

      /// <summary>
      /// Traced with the example: company 123 gets packet logging for its three listed types only
      /// if 123 is also in CompaniesToLogPacketData; otherwise its entry has no effect.
      /// </summary>
      public static readonly string CompaniesToLogPacketDataByDataType = $"Array of (companyId + typeNames) pairs. Example: {ByDataTypeExample}. NOTE: This setting is ignored if company is not mentioned in CompanyImport.OnError.CompaniesToLogPacketData list.";
    }

    public static class CompanyExport
    {
      public const string CompressData = "Boolean. Defines if data packets should be compressed.";
      public const string ContinuousDataReadingEnabled = "Boolean. Enables continuous data reading of the same type while filling the packets queue.";
      /// <summary>
      /// The first entry sets every field, and its LongLockWindow holds two ranges split by ';',
      /// the first of them running past midnight (22:00-01:00). The second entry sets only
      /// CompanyId and BatchSize, showing the optional fields left out. Per the description, an
      /// explicit PrefetchPacketsCount of 0 falls back to the global default.
      /// </summary>
      private static readonly string SpecificBatchSizesExample = new[]
      {
        new SpecificBatchSizesSetting
        {
          CompanyId = 123,
          BatchSize = 1000,
          LongLockWindow = "22:00-01:00;04:00-09:00",
          PrefetchPacketsCount = 3
        },
        new SpecificBatchSizesSetting
        {
          CompanyId = 5678,
          BatchSize = 20
        }
      }.ToJson();

      public static readonly string SpecificBatchSizes = $"Array of (companyId + batchSize + optional prefetchPacketsCount) pairs for company export. PrefetchPacketsCount=0 means use global default. Example: {SpecificBatchSizesExample}.";
    }

    public static class Encryption
    {
      /// <summary>
      /// A one-element array built with the three-argument EncryptionParameters constructor and
      /// serialized like the other examples. With a single entry, the highest-Id rule in the
      /// description has only that one entry to choose.
      /// </summary>
      private static readonly string EncryptionParametersExample = new[]
      {
        new EncryptionParameters(10, "5QH6", "tX6z")
      }.ToJson();

      public static readonly string DescriptionForLegalEntitySmsProviderConfiguration = $"Encryption/decryption parameters for LegalEntity.SmsProviderConfiguration. The parameter with the highest Id will be used by default for encryption and decryption. Example: {EncryptionParametersExample}";
    }

    public static class ActiveTasks
    {
      public const string ContinueImportInBackgroundTimeout = "Minimum time before continue synchronous import task in background";
    }

    public static class Archive
    {
      /// <summary>
      /// Counters calculation and data deletion share the same documented defaults: batches of
      /// 5000, a job timeout of 300 s (five minutes) and a company-lock wait of 2000 ms (two
      /// seconds). The lock waits are in milliseconds while the job timeouts are in seconds.
      /// </summary>
      public const string CalculateCountersBatchSize = "Batch size for archive counters calculation. Default is 5000.";
      public const string CalculateCountersJobTimeoutSeconds = "Job timeout in seconds for archive counters calculation. Default is 300.";
      public const string CalculateCountersWaitCompanyLockTimeOutMs = "Wait company lock timeout in milliseconds. Default is 2000.";
      public const string DataDeletionBatchSize = "Batch size for archive data deletion. Default is 5000.";
      public const string DataDeletionJobTimeoutSeconds = "Job timeout in seconds for archive data deletion. Default is 300.";
      public const string DataDeletionWaitCompanyLockTimeOutMs = "Wait company lock timeout in milliseconds for archive data deletion. Default is 2000.";
      public const string StatisticsGatheringJobTimeoutSeconds = "Job timeout in seconds for transactions statistics gathering. Default is 300.";
    }

    public static class Certificates
    {
      /// <summary>
      /// Certificates and Coupons each document an AllowImport flag that defaults to true, so
      /// import stays allowed unless the setting is turned off.
      /// </summary>
      public const string AllowImport = "Allow certificates import. Default is true";
    }

    public static class CityExchange
    {
      /// <summary>
      /// Keyed by organization crm ids, like the CustomersExchange and GuestsList blacklists,
      /// whereas most other semicolon lists in this class are keyed by numeric company ids.
      /// </summary>
      public const string BlacklistCrmIds = "Semicolon-separated string with organization crmIds who can't use the city exchange. Example: \"1273;567;6783\"";
    }

    public static class ClearSentSystemEvents
    {
      public const string BatchSizeSystemEvent = "Batch size for systemevent cleaning.";
      public const string BatchSizeSystemEventChangedEntity = "Batch size for SystemEventChangedEntity cleaning.";
      public const string TimeIntervalInMinutes = "Time interval in minutes for ClearSentSystemEventsJob.";
    }

    public static class Coupons
    {
      public const string AllowImport = "Allow coupons import. Default is true";
    }

    public static class CustomersControllerSettings
    {
      public const string CreateOrUpdateResultMode = "0 - Default, 1 - FlushBeforeGet, 2 - DoNotGetUseCreated";
    }

    public static class CustomersExchange
    {
      public const string BlacklistCrmIds = "Semicolon-separated string with organization crmIds for which UploadCustomers guest import and export are disabled, including forced reload. Example: \"1273;567;6783\". Empty by default.";
    }

    public static class Database
    {
      public const string DefragmentationJobTimeoutMinutes = "Timeout in minutes for defragmentation worker job.";
    }

    public static class ExcludeGuestsFromProgram
    {
      public const string BatchSize = "Batch size for guest exclusion from program. Default = 5000.";
      /// <summary>
      /// Per this text, with UseCompanyLock on and the default of 100, excluding 99 guests runs
      /// without the lock and 100 or more takes it. A value of 0 makes every run take the lock.
      /// </summary>
      public const string GuestsThresholdToUseCompanyLock = "Minimal guests amount required to take company lock. Set it to zero to use the lock always. Used only when UseCompanyLock option is set. Default = 100.";
      /// <summary>
      /// 3600 s is one hour, far longer than the two-second lock waits documented for Archive.
      /// </summary>
      public const string LockWaitTimeoutSeconds = "Wait company lock timeout in seconds. Default = 3600 (one hour).";
      public const string NotifyChangeParticipationListeners = "Boolean. Defines if ChangeGuestParticipationInProgram listeners should be notified.";
      public const string UseCompanyLock = "Boolean. Defines if company lock should be used during the operation.";
      /// <summary>
      /// With this flag off, a failure in one batch (BatchSize, default 5000 guests) does not stop
      /// the batches after it.
      /// </summary>
      public const string TerminateOnErrors = "Boolean. Defines if operation should be terminated on any error. Otherwise it will continue exection with the next batch.";
    }

    public static class GuestCategories
    {
      /// <summary>
      /// Only the listed companies may go past 64 guest categories; all others stay within that
      /// count.
      /// </summary>
      public const string ExclusionsForGuestCategoriesCountLimit = "Semicolon-separated string with company ids which are allowed to create more than 64 guest categories. Example: \"123;567;...\".";
      public const string GuestCategoriesMinGuestsCountToDeleteToCreateScheduledTask = "Minimum guests count with at least one of categories to delete to create background task.";
    }

    public static class GuestsList
    {
      public const string BlacklistCrmIds = "Semicolon-separated string with organization crmIds for which the guest list and its CSV export are disabled. Network guest lists are disabled if any member organization is blacklisted. Overrides heavy-operation exclusions. Example: \"1273;567;6783\". Empty by default.";
    }

    public static class BraratroWallet
    {
      /// <summary>
      /// Code 3 covers both targets that codes 1 and 2 cover separately, and 3 is the sum of 1 and
      /// 2.
      /// </summary>
      public const string ReturnUnmodifiedData = "Int value that defines if unmodified data should be returned: 0 - disabled, 1 - for WalletPasses, 2 - for Google Pay, 3 - for both of them.";
      public const string UseUnifiedRegistrationLink = "Bool value which enabled Wallet unified registration links usage.";
    }

    public static class Nomenclature
    {
      public const string WarmupEnabled = "Bool value that determines whether the nomenclature cache of the configured organizations is preloaded on service startup.";
      public const string WarmupCrmIds = "Semicolon-separated string with crm ids of the organizations whose nomenclature cache should be preloaded on service startup. Example: \"crm1;crm2;...\".";
    }

    public static class PaymentConditions
    {
      public const string CheckAllConditions = "Bool value that determines whether check for all conditions while payment required or not";
    }

    public static class PeriodicActions
    {
      public const string CompanyIdsForBatchExecution = "Semicolon-separated string with company ids whoes periodic actions shuold be processed in batched mode. Example: \"123;567;...\".";
      public const string DetailedLoggingEnabled = "Bool value that enables Trace, Debug and Info logs produced while periodic actions are being processed. Warnings and errors are always logged.";
    }

    public static class PosSync
    {
      public const string UseAsyncSynchronizeRaw = "Bool value. Enables asynchronous company lock waiting for HTTP synchronizeRaw. Default: false. Changes apply to new requests after the BizSetting cache is refreshed; in-flight requests keep their selected mode. Database operations remain synchronous.";
      /// <summary>
      /// Worked case per the text: with a company limit of 00:00:15 and 10 s of request time left,
      /// each lock acquisition waits at most 10 s; with 20 s left it waits 15 s. A company missing
      /// from the array waits only by the request timeout.
      /// </summary>
      public const string SyncCompanyLockWaitTimeout = "Company lock wait limits for POS synchronization. JSON array, e.g. [{\"CompanyId\":22702,\"Timeout\":\"00:00:15\"}]. Timeout must be at least 1 ms. Each lock acquisition uses the smaller of this limit and the remaining request timeout. An empty array or absent company preserves the request timeout.";
      /// <summary>
      /// Accepted thresholds are 1 to 1000, so the sample value of 1000 is the upper bound. A
      /// company not listed uses 32.
      /// </summary>
      public const string IncrementalGuestCounterPosFirstThreshold = "POS guest count thresholds for incremental guest-counter export on SQL Server. JSON array, e.g. [{\"CompanyId\":22702,\"GuestCountThreshold\":1000}]. Threshold must be 1..1000. An empty array or absent company uses 32. Changes apply after the BizSetting cache refresh. Initial export and pages with an entity-id cursor retain their existing behavior.";
      public const string CompanyIdsToUseSingleLock = "Semicolon-separated string with company ids to use single write lock for whole sync operation instead of write+read. Example: \"123;567;...\".";
      public const string ExclusiveSyncCompanies = "Semicolon-separated string with company ids to use exclusive sync mode only for high priority marked POS. Example: \"123;567;...\".";
      public const string ReadMarketingCampaignsDataFromCache = "Bool value. Enables reading the most of marketing campaigns data from caches.";
      /// <summary>
      /// Example per the text: with the value 30, a POS on contract version 29 gets an error
      /// instead of a response, while 30 and above synchronize normally.
      /// </summary>
      public const string MinimalContractsVersion = "Integer contract version. A POS whose contract version is lower is refused synchronization: it gets an error instead of a response until it is updated. The value empty or absent turns the check off.";
      /// <summary>
      /// Applies only to POS on contract version 32 or higher. An absent value counts as true, so
      /// Direct Reply-To stays on unless the setting is false.
      /// </summary>
      public const string DirectReplyToEnabled = "Bool value. Whether a POS of contract version 32 and higher awaits the answers of its RabbitMQ requests through Direct Reply-To instead of a queue declared for every request. Sent to the POS with every commands request; true when absent.";
    }

    public static class PosUpdate
    {
      /// <summary>
      /// Entries mix single versions with ranges written low-high, as 9.2.2-9.3.6 shows.
      /// </summary>
      public const string ExcludedFromUpdateVersions = "Semicolon-separated string with versions of POS that should be excluded from update. Example: \"9.2.2-9.3.6;9.4.1;9.4.2\"";
    }

    public static class PublicApi
    {
      public const string CompaniesToAddGuestsWithoutLock = "Semicolon-separated string with company ids who can add guest via API not taking company lock. Example: \"123;567;...\".";
      public const string CreateOrUpdateCustomerWaitLockTimeoutSeconds = "Wait lock timeout in secounds for CreateOrUpdateCustomer API requests.";
      /// <summary>
      /// Zero lifts the limit; it does not block all requests.
      /// </summary>
      public const string CreateOrUpdateCustomerRequestsLimit = "Max CreateOrUpdateCustomer API requests amount for a single company. Zero means indefinite.";
      public const string CreateUserWalletWhenRefill = "Bool value determines that user wallet would be created (if not existed) with refill attempt";
    }

    public static class RabbitMq
    {
      public const string UseAsyncDispatch = "Use dedicated workers with a bounded queue for QuarimexUniformSynchronizeListener and ServerCommandsListener only. Default is false (semaphore dispatch). Changes apply without restarting the service after previously accepted messages finish processing.";
    }

    public static class RecalculateCounters
    {
      public const string CompaniesToLogScheduledRecalculateTime = "Semicolon-separated string with company ids to log scheduled counters recalculation time. Example: \"123;567;...\".";
      public const string UseSqlDbRecalculation = "Bool value that determines whether full counters recalculation will be performed by SQL queries on database side.";
    }

    public static class Reports
    {
      /// <summary>
      /// Example: with a limit of 100, 100 notifications go into the email body, while 101 switch
      /// the email to a CSV link.
      /// </summary>
      public const string BirthdayRemindReportEmailBodyLimit = "Integer limit for birthday remind notifications that can be included directly in the email body. If more notifications are generated, the email will contain a link to a CSV file instead.";
      /// <summary>
      /// Certificate, coupon and transaction reports follow one pattern: a LimiterEnabled flag plus
      /// separate per-company limits for ordinary and heavy requests.
      /// </summary>
      public const string CertificateReportLimiterEnabled = "Bool value that determines if certificate report requests should be limited.";
      public const string CertificateReportCommonRequestsLimit = "Integer limit for ordinary certificate report requests per company.";
      public const string CertificateReportHeavyRequestsLimit = "Integer limit for heavy certificate report requests per company.";
      public const string CouponReportLimiterEnabled = "Bool value that determines if coupon report requests should be limited.";
      public const string CouponReportCommonRequestsLimit = "Integer limit for ordinary coupon report requests per company.";
      public const string CouponReportHeavyRequestsLimit = "Integer limit for heavy coupon report requests per company.";
      public const string TransactionReportLimiterEnabled = "Bool value that determines if transaction report requests should be limited.";
      public const string TransactionReportCommonRequestsLimit = "Integer limit for ordinary transaction report requests per company.";
      public const string TransactionReportHeavyRequestsLimit = "Integer limit for heavy transaction report requests per company.";
    }

    public static class Rms
    {
      public const string IgnoreConsentSyncCompanyIds = "Semicolon-separated string with company ids for which guest consent fields (ShouldReceiveLoyaltyInfo and other consent fields) are ignored during RMS customers upload. Example: \"123;567;...\".";
      public const string MergeNameAndMiddleNameSyncCompanyIds = "Semicolon-separated string with company ids for which guest name and middle name are merged during RMS guests synchronization. Example: \"123;567;...\".";
    }

    public static class TransportLoyaltyInfoCachingProvider
    {
      /// <summary>
      /// The example is in hours:minutes:seconds form, so 00:00:30 is thirty seconds.
      /// </summary>
      public const string Timeout = "HTTP request timeout. Example: 00:00:30";
    }

    public static class CacheWarmup
    {
      public const string DalsEnabled = "Bool value that determines whether the DAL caches are preloaded in background on the first request, so that the first real requests of a new instance do not pay for loading them.";
    }
  }
}
