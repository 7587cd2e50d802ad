/*
 * Defines the keys under which system settings are stored, one string constant per setting,
 * grouped into nested static classes by feature area. Each constant's value is its group name and
 * member name joined by a dot, so Ui.LoginLockoutEnabled holds "Ui.LoginLockoutEnabled". That
 * prefix is what keeps same-named members in different groups distinct. Obsolete holds a separate
 * list of keys that none of the groups define. Because the keys are const, they are compiled into
 * every caller, so changing a value changes the key only for code rebuilt against it.
 */
namespace jalneLio.Service.Contracts
{
  /// <summary>
  /// Only names live here, with no values, types or defaults.
  /// </summary>
  public static class SystemSettingNames
  {
    public static class Obsolete
    {
      /// <summary>
      /// This is a static readonly array because C# allows const only for simple types and strings,
      /// not arrays. Entries are full keys, not group prefixes: IncludeInNetwork.AutoMergeEnabled
      /// is listed while IncludeInNetwork.MaxConflicts is still defined below, so the list names
      /// single settings and leaves the rest of a group alone.
      /// </summary>
      public static readonly string[] ObsoleteSettingsToDelete =
      {
        "Licenses.UseNewJobExecutor",
        "Guests.RegistrationSourceWalletEnabled",
        "IncludeInNetwork.AutoMergeEnabled",
        "MarketingCampaigns.CustomCountersConditionEnabled",
        "MarketingCampaigns.HappyHourConditionTimeZoneSourceEnabled",
        "Organization.EnableGuestCategoryOptimizationOnCreation"
      };
    }

    public static class Api
    {
      public const string CertificatesListMaxPageSize = "Api.CertificatesListMaxPageSize";
      public const string OrganizationStatsListMaxPageSize = "Api.OrganizationStatsListMaxPageSize";
    }

    public static class AppleWallet
    {
      public const string Http2SendingServiceEnabled = "AppleWallet.Http2SendingServiceEnabled";
      /// <summary>
      /// Units are carried only in the key names. This group uses InSeconds, HealthCheck uses Ms,
      /// PeriodicActions uses Minutes and CompanyExportImport uses Days, so a new key should state
      /// its unit the same way.
      /// </summary>
      public const string Http2SendPushTokenTimeLimitInSeconds = "AppleWallet.Http2SendPushTokenTimeLimitInSeconds";
      public const string WalletPassesSendingIsEnabled = "AppleWallet.WalletPassesSendingIsEnabled";
      public const string SendingTokensViaExternalServiceEnabled = "AppleWallet.SendingTokensViaExternalServiceEnabled";
    }

    public static class Archiving
    {
      public const string ArchivingDate = "Archiving.ArchivingDate";
      public const string CompaniesAllowedForDataDeletion = "Archiving.CompaniesAllowedForDataDeletion";
      public const string DeletionIsEnabledForAllCompanies = "Archiving.DeletionIsEnabledForAllCompanies";
    }

    public static class Caches
    {
      public const string LogCacheLocksTime = "Caches.LogCacheLocksTime";
      public const string UseMarketingCampaignByCompanyCaches = "Caches.UseMarketingCampaignByCompanyCaches";
    }

    public static class CompanyExportImport
    {
      public const string AllowedTimeForResumeOrCancelCompletedExportInDays = "CompanyExportImport.AllowedTimeForResumeOrCancelCompletedExportInDays";
      public const string AllowedTimeForResumeOrCancelCompletedImportInDays = "CompanyExportImport.AllowedTimeForResumeOrCancelCompletedImportInDays";
    }

    public static class CompanyToDelete
    {
      public const string DaysBeforeDeletionToSendNotice = "CompanyToDelete.DaysBeforeDeletionToSendNotice";
      public const string DaysUntilCompanyDeletionStarts = "CompanyToDelete.DaysUntilCompanyDeletionStarts";
      public const string EnableNotificationsAboutDeletionStarted = "CompanyToDelete.EnableNotificationsAboutDeletionStarted";
      public const string EnableNotificationsForNewPlannedDeletions = "CompanyToDelete.EnableNotificationsForNewPlannedDeletions";
      public const string EnableTaskCreationForExportedCompanies = "CompanyToDelete.EnableTaskCreationForExportedCompanies";
      public const string ScheduledDeletionTaskNumberLimit = "CompanyToDelete.ScheduledDeletionTaskNumberLimit";
      public const string UseTaskCreationRestrictionForExportedCompanies = "CompanyToDelete.UseTaskCreationRestrictionForExportedCompanies";
    }

    public static class CouponsImport
    {
      public const string InMemorySearchEnabled = "CouponsImport.InMemorySearchEnabled";
      public const string InMemorySearchMinimumCount = "CouponsImport.InMemorySearchMinimumCount";
      public const string InMemorySearchMinimumPercent = "CouponsImport.InMemorySearchMinimumPercent";
      public const string InMemoryReadBatchSize = "CouponsImport.InMemoryReadBatchSize";
      public const string MaxAllowedCouponsCountForCompany = "CouponsImport.MaxAllowedCouponsCountForCompany";
    }

    public static class Db
    {
      public const string ForceIndexUsageForPostgres = "Db.ForceIndexUsageForPostgres";
    }

    public static class ExternalNotificationLogging
    {
      public const string PushLoggingEnabled = "ExternalNotificationLogging.PushLoggingEnabled";
      public const string SavePushInfoInBackground = "ExternalNotificationLogging.SavePushInfoInBackground";
    }

    public static class HealthCheck
    {
      public const string CancellationTimeoutMs = "HealthCheck.CancellationTimeoutMs";
      public const string RabbitSelfCheckThreshold = "HealthCheck.RabbitSelfCheckThreshold";
    }

    public static class IncludeInNetwork
    {
      public const string MaxConflicts = "IncludeInNetwork.MaxConflicts";
    }

    public static class InternalSupport
    {
      public const string MaximumDegreeOfParallelismForLongRunningTask = "InternalSupport.MaximumDegreeOfParallelismForLongRunningTask";
    }

    public static class PeriodicActions
    {
      /// <summary>
      /// PeriodicActions and RecalculateCounters both define TotalTimeoutMinutes and
      /// SingleOrganizationTimeoutMinutes. Only the group prefix tells the two keys apart, so
      /// copying a constant from one group to the other must also change its prefix.
      /// </summary>
      public const string TotalTimeoutMinutes = "PeriodicActions.TotalTimeoutMinutes";
      public const string SingleOrganizationTimeoutMinutes = "PeriodicActions.SingleOrganizationTimeoutMinutes";
      public const string SingleOrganizationOneBatchTimeoutMinutes = "PeriodicActions.SingleOrganizationOneBatchTimeoutMinutes";
      public const string UseExecutionStatistics = "PeriodicActions.UseExecutionStatistics";
      public const string RankToExecuteInBatchMode = "PeriodicActions.RankToExecuteInBatchMode";
      public const string IsTestEnvironment = "PeriodicActions.IsTestEnvironment";
    }

    /// <summary>
    /// BizSettingDescriptions also has PosSync, PeriodicActions, RecalculateCounters and Rms
    /// groups, but none of their member names overlap with the ones here, so the two classes are
    /// not mirrors of each other.
    /// </summary>
    public static class PosSync
    {
      public const string UseRequestsByCompanyLimiter = "PosSync.UseRequestsByCompanyLimiter";
      public const string RequestsByCompanyLimit = "PosSync.RequestsByCompanyLimit";
      public const string HighPriorityRequestsByCompanyLimit = "PosSync.HighPriorityRequestsByCompanyLimit";
    }

    public static class RecalculateCounters
    {
      /// <summary>
      /// Both batched recalculation and granular counters come as a pair of keys: a list of company
      /// ids plus a ForAllIsEnabled switch that covers every company.
      /// </summary>
      public const string BatchedRecalculateCompanyIds = "RecalculateCounters.BatchedRecalculateCompanyIds";
      public const string BatchedRecalculateForAllIsEnabled = "RecalculateCounters.BatchedRecalculateForAllIsEnabled";
      public const string DelayInDaysToForceFullRecalculate = "RecalculateCounters.DelayInDaysToForceFullRecalculate";
      public const string FullRecalculateBatchSize = "RecalculateCounters.FullRecalculateBatchSize";
      public const string GranularCountersImprovementCompanyIds = "RecalculateCounters.GranularCountersImprovementCompanyIds";
      public const string GranularCountersImprovementForAllIsEnabled = "RecalculateCounters.GranularCountersImprovementForAllIsEnabled";
      public const string SingleOrganizationTimeoutMinutes = "RecalculateCounters.SingleOrganizationTimeoutMinutes";
      public const string StandardRecalculateBatchSize = "RecalculateCounters.StandardRecalculateBatchSize";
      public const string TotalTimeoutMinutes = "RecalculateCounters.TotalTimeoutMinutes";
    }

    public static class ReportBuilder
    {
      public const string DynamicReportPageSize = "ReportBuilder.DynamicReportPageSize";
      public const string PostgresTransactionsListTrnApiReportBuilderEnabled = "ReportBuilder.PostgresTransactionsListTrnApiReportBuilderEnabled";
    }

    public static class Rms
    {
      public const string AllowCloudOrganizationsWithoutHeader = "Rms.AllowCloudOrganizationsWithoutHeader";
      public const string CustomersUploadToInactiveOrganizationsEnabled = "Rms.CustomersUploadToInactiveOrganizationsEnabled";
      public const string UseLongRevisionFix = "Rms.UseLongRevisionFix";
    }

    public static class ScheduledTasks
    {
      public const string ActivityTypeLimits = "ScheduledTasks.ActivityTypeLimits";
      public const string DeleteGuestsTaskBatchSize = "ScheduledTasks.DeleteGuestsTaskBatchSize";
      public const string LightweightTaskTypes = "ScheduledTasks.LightweightTaskTypes";
      public const string ThreadsLimit = "ScheduledTasks.ThreadsLimit";
    }

    public static class SmsBalance
    {
      public const string BizUsersAllowedToUpdateSmsBalance = "SmsBalance.BizUsersAllowedToUpdateSmsBalance";
    }

    public static class Transport
    {
      public const string MaxApiRateLimiterVerificationTimeInSeconds = "Transport.MaxApiRateLimiterVerificationTimeInSeconds";
      public const string UseUrlFromRms = "Transport.UseUrlFromRms";
    }

    public static class Ui
    {
      public const string CompanyPhysicalDeletionEnabled = "Ui.CompanyPhysicalDeletionEnabled";
      public const string CustomCountersAmountAvailableForUsers = "Ui.CustomCountersAmountAvailableForUsers";
      public const string CustomCounterSettingsAreVisibleForUsers = "Ui.CustomCounterSettingsAreVisibleForUsers";
      /// <summary>
      /// The four login lockout keys work as one set: an enabling switch, a failed-attempt limit, a
      /// counting window in minutes and a lockout duration in minutes.
      /// </summary>
      public const string LoginLockoutDurationInMinutes = "Ui.LoginLockoutDurationInMinutes";
      public const string LoginLockoutEnabled = "Ui.LoginLockoutEnabled";
      public const string LoginLockoutFailedAttemptsLimit = "Ui.LoginLockoutFailedAttemptsLimit";
      public const string LoginLockoutFailedAttemptsWindowInMinutes = "Ui.LoginLockoutFailedAttemptsWindowInMinutes";
      public const string MultipleMarketingCampaignWorkedConditionEnabled = "Ui.MultipleMarketingCampaignWorkedConditionEnabled";
    }

    public static class VirtualCardRequests
    {
      public const string DailyLimit = "VirtualCardRequests.DailyLimit";
      public const string MinimalTimeBetweenRequestsInSeconds = "VirtualCardRequests.MinimalTimeBetweenRequestsInSeconds";
      public const string RequestExpirationTimeInSeconds = "VirtualCardRequests.RequestExpirationTimeInSeconds";
    }
  }
}
