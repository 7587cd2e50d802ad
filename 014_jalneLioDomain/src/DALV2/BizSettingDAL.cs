/*
 * Serves business settings from the DAL cache: by-name record lookups plus typed accessors for
 * flags, timeouts, per-company lists and thresholds. Reindex rebuilds NameIndex from the cache,
 * then ReindexCustom builds a new SettingsStorage snapshot of name-to-JSON pairs and precomputes
 * most typed values into fields. Accessors read those fields or the snapshot through
 * GetStoredValue, which skips the read lock only while the consistency manager reports a verified,
 * current cache. A few accessors instead parse their JSON on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Service.Contracts.Data.BizSettings;
using jalneLio.Domain.BO;
using MappingRepository = jalneLio.Domain.DAL.Repositories;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using Brarovo.Framework.Common;

namespace jalneLio.Domain.DALV2
{
    /// <summary>
    /// DAL for <see cref="BizSetting"/>
    /// </summary>
	public class BizSettingDAL : DAL<CachedBizSetting, BizSetting>
	{
        /// <summary>
        /// Empty until the first reindex; ReindexCustom replaces the whole instance each time
        /// rather than changing it.
        /// </summary>
        private SettingsStorage settingsStorage = new SettingsStorage();

        /// <summary>
        /// Null means no wait-lock timeout is configured; ReindexCustom maps a configured value of
        /// zero seconds to null.
        /// </summary>
        private TimeSpan? createOrUpdateCustomerTimeout = null;

        /// <summary>
        /// Параметр включения и выключения rate limits у транспортного api.
        /// </summary>
        private bool isTransportApiRateLimitsEnabled = false;

        /// <summary>
        /// Starts false, but ReindexCustom defaults it to true when the setting is absent or
        /// unreadable.
        /// </summary>
        private bool isDalsCacheWarmupEnabled = false;

        /// <summary>
        /// Kept as raw JSON text and not parsed here; "[]" is also the value used when the setting
        /// is missing.
        /// </summary>
        private string transportApiRateLimitSettingsJson = "[]";

        /// <summary>
        /// Параметр включения и выключения rate limit на получения transaction отчетов.
        /// </summary>
        private bool isTransactionReportRequestsLimiterEnabled = false;

        /// <summary>
        /// Параметр включения и выключения rate limit на получения отчета по выданным сертификатам.
        /// </summary>
        private bool isCertificateReportRequestsLimiterEnabled = false;

        /// <summary>
        /// Параметр включение и выключение rate limit на получение отчета по выданным купонам.
        /// </summary>
        private bool isCouponReportRequestsLimiterEnabled = false;

        /// <summary>
        /// Holds, per company, the smallest valid configured timeout; companies not listed fall
        /// back to the caller's remaining timeout.
        /// </summary>
        private Dictionary<short, TimeSpan> syncCompanyLockWaitTimeouts = new Dictionary<short, TimeSpan>();

        /// <summary>
        /// Holds, per company, the smallest valid configured threshold; unlisted companies get 32.
        /// </summary>
        private Dictionary<short, int> guestCounterPosFirstThresholds = new Dictionary<short, int>();

        private int? minimalPosContractsVersion = null;

        /// <summary>
        /// Starts false, but ReindexCustom defaults it to true when the setting is absent.
        /// </summary>
        private bool isPosDirectReplyToEnabled = false;

        private bool isNomenclatureWarmupEnabled = false;

        /// <summary>
        /// Filled from a semicolon-separated setting, with empty and whitespace-only entries
        /// removed.
        /// </summary>
        private HashSet<string> nomenclatureWarmupCrmIds = new HashSet<string>();

		public bool IsCityExchangeBlocked(string crmId)
		{
			// A null or empty id is never treated as blocked.
			if (string.IsNullOrEmpty(crmId))
			{
				return false;
			}

			// Получаем список Ами_ИД ТСП, блокированных для обмена городами
			var moduleSettingJson = GetByNameFast("CityExchange.BlacklistCrmIds", true);
		    // The lookup allows a missing name, so an absent setting yields null here and means
		    // nothing is blocked.
		    if (moduleSettingJson == null)
		    {
		        return false;
		    }
		    // The stored value is a JSON string, so it is deserialized before splitting; for
		    // example the JSON text "A;B" gives ids A and B.
		    var moduleSetting = moduleSettingJson.FromJson<string>();
			var crmIds = moduleSetting.SplitSafe(';');
			return crmIds.Contains(crmId);
		}

		public bool IsCustomersExchangeBlocked(string crmId)
		{
			if (string.IsNullOrEmpty(crmId))
			{
				return false;
			}

			// Получаем список Ами_ИД ТСП, блокированных для обмена покупателями
            var crmIdsSettingString = GetByNameOrDefault("CustomersExchange.BlacklistCrmIds", string.Empty);
			var crmIds = crmIdsSettingString.SplitSafe(';');
			return crmIds.Contains(crmId);
		}

		public bool IsGuestsListBlocked(string crmId)
		{
			if (string.IsNullOrEmpty(crmId))
			{
				return false;
			}

			// Получаем список Ами_ИД ТСП, блокированных для публикации списка покупателей
		    var crmIdsSettingString = GetByNameOrDefault("GuestsList.BlacklistCrmIds", string.Empty);
			var crmIds = crmIdsSettingString.SplitSafe(';');
			return crmIds.Contains(crmId);
		}

        public bool UseSingleLockForPosSync(short companyId)
        {
            return IsCompanyIdInList("PosSync.CompanyIdsToUseSingleLock", companyId);
        }

        /// <summary>
        /// Picks the smaller of the configured and remaining timeouts: configured 2s with 3s
        /// remaining gives 2s; configured 5s with 3s remaining gives 3s.
        /// </summary>
        public TimeSpan GetSyncCompanyLockWaitTimeout(short companyId, TimeSpan remainingTimeout)
        {
            return GetStoredValue(() =>
                syncCompanyLockWaitTimeouts.TryGetValue(companyId, out var configuredTimeout) && configuredTimeout < remainingTimeout
                    ? configuredTimeout
                    : remainingTimeout);
        }

        /// <summary>
        /// 32 applies to any company without a valid configured threshold.
        /// </summary>
        public int GetIncrementalGuestCounterPosFirstThreshold(short companyId)
        {
            return GetStoredValue(() =>
                guestCounterPosFirstThresholds.TryGetValue(companyId, out var threshold)
                    ? threshold
                    : 32);
        }

        public int? GetMinimalPosContractsVersion()
        {
            return GetStoredValue(() => this.minimalPosContractsVersion);
        }

        public bool IsPosDirectReplyToEnabled => GetStoredValue(() => this.isPosDirectReplyToEnabled);

        public bool IsCompanyInExclusionsForGuestCategoryLimit(short companyId)
        {
            return IsCompanyIdInList("GuestCategories.ExclusionsForGuestCategoriesCountLimit", companyId);
        }

        public bool UseNonLockingGuestAdding(short companyId)
        {
            return IsCompanyIdInList("PublicApi.CompaniesToAddGuestsWithoutLock", companyId);
        }

        public bool IsConsentSyncIgnoredForCompany(short companyId)
        {
            return IsCompanyIdInList("Rms.IgnoreConsentSyncCompanyIds", companyId);
        }

        public bool IsNameAndMiddleNameMergedForCompany(short companyId)
        {
            return IsCompanyIdInList("Rms.MergeNameAndMiddleNameSyncCompanyIds", companyId);
        }

        /// <summary>
        /// Parsed on every call rather than at reindex; a missing or unparseable value such as
        /// "abc" gives null, while "00:00:05" gives five seconds.
        /// </summary>
        public TimeSpan? GetTransportLoyaltyCachingProviderTimeout()
        {
            var str = GetByNameOrDefault("TransportLoyaltyInfoCachingProvider.Timeout", (string)null);
            return TimeSpan.TryParse(str, out var timespan) ? timespan : (TimeSpan?)null;
        }

        /// <summary>
        /// Получить таймаут времени ожидания получения блокировки.
        /// </summary>
        /// <returns>Таймаут времени ожидания получения блокировки.</returns>
        public TimeSpan? GetCreateOrUpdateCustomerWaitLockTimeout() => GetStoredValue(() => createOrUpdateCustomerTimeout);

        /// <summary>
        /// These flags return values precomputed in ReindexCustom; GetStoredValue only decides
        /// whether the read lock is taken.
        /// </summary>
        public bool IsTransactionReportRequestsLimiterEnabled => GetStoredValue(() => isTransactionReportRequestsLimiterEnabled);

        public bool IsCertificateReportRequestsLimiterEnabled => GetStoredValue(() => isCertificateReportRequestsLimiterEnabled);

        public bool IsCouponReportRequestsLimiterEnabled => GetStoredValue(() => isCouponReportRequestsLimiterEnabled);

        public bool IsTransportApiRateLimitsEnabled => GetStoredValue(() => isTransportApiRateLimitsEnabled);

        public bool IsDalsCacheWarmupEnabled => GetStoredValue(() => isDalsCacheWarmupEnabled);

        public bool IsNomenclatureWarmupEnabled => GetStoredValue(() => isNomenclatureWarmupEnabled);

        public IReadOnlyCollection<string> GetNomenclatureWarmupCrmIds()
        {
            return GetStoredValue(() => this.nomenclatureWarmupCrmIds);
        }

        public string GetTransportApiRateLimitSettingsJson()
        {
            return GetStoredValue(() => transportApiRateLimitSettingsJson);
        }

        /// <summary>
        /// Read on every call with missing names allowed, so an absent setting gives false.
        /// </summary>
        public bool GetRabbitMqUseAsyncDispatch()
        {
            return ParseRabbitMqUseAsyncDispatch(GetByNameFast("RabbitMq.UseAsyncDispatch", true));
        }

        /// <summary>
        /// Only the trimmed literals true and false are accepted; anything else, such as "True" or
        /// "1", throws FormatException instead of falling back to a default.
        /// </summary>
        internal static bool ParseRabbitMqUseAsyncDispatch(string jsonValue)
        {
            if (jsonValue == null)
                return false;

            return jsonValue.Trim() switch
            {
                "true" => true,
                "false" => false,
                _ => throw new FormatException("BizSetting 'RabbitMq.UseAsyncDispatch' must contain a JSON boolean.")
            };
        }

        /// <summary>
        /// Any exception from lookup or parsing is swallowed and yields defaultValue, as does a
        /// parse that produces null.
        /// </summary>
        public T GetByNameOrDefault<T>(string settingName, T defaultValue)
        {
            try
            {
                var jsonValue = GetByNameFast(settingName);
                return jsonValue != null ? jsonValue.FromJsonOrDefault<T>() ?? defaultValue : defaultValue;
            }
            catch
            {
                return defaultValue;
            }
		}

        /// <summary>
        /// Returns the stored JSON text unparsed, or defaultValue when it is null or the lookup
        /// throws.
        /// </summary>
        public string GetJsonValueByNameOrDefault(string settingName, string defaultValue)
        {
            try
            {
                return GetByNameFast(settingName) ?? defaultValue;
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Unlike the generic overload, a stored null value returns null rather than defaultValue;
        /// defaultValue comes from FromJsonOrDefault or the catch.
        /// </summary>
        public string GetByNameOrDefault(string settingName, string defaultValue)
        {
            try
            {
                // Without allowMissing the name is read through the Settings indexer, so any
                // exception it raises for an absent name ends in the catch below.
                var jsonValue = GetByNameFast(settingName);
                return jsonValue == null ? null : jsonValue.FromJsonOrDefault(defaultValue);
            }
            catch
            {
                return defaultValue;
            }
        }

        protected override void ReindexCustom()
        {
            base.ReindexCustom();

            // Must come first: every GetByNameOrDefault call below reads from settingsStorage, so
            // they would otherwise see the previous snapshot. ToDictionary throws if two cached
            // settings share a name.
            settingsStorage = new SettingsStorage(Cache.Values.ToDictionary(c => c.Name, c => c.JsonValue), new[]
            {
                "PosSync.CompanyIdsToUseSingleLock",
                "GuestCategories.ExclusionsForGuestCategoriesCountLimit",
                "PublicApi.CompaniesToAddGuestsWithoutLock",
                "Rms.IgnoreConsentSyncCompanyIds",
                "Rms.MergeNameAndMiddleNameSyncCompanyIds"
            });

            // The setting is in whole seconds: 15 gives 15s, while 0 or a missing value becomes
            // null below.
            TimeSpan createOrUpdateCustomerWaitLockTimeout = TimeSpan.FromSeconds(
                GetByNameOrDefault("PublicApi.CreateOrUpdateCustomerWaitLockTimeoutSeconds", 0));

            this.createOrUpdateCustomerTimeout = createOrUpdateCustomerWaitLockTimeout != TimeSpan.Zero
                ? createOrUpdateCustomerWaitLockTimeout
                : (TimeSpan?)null;

            isTransactionReportRequestsLimiterEnabled = GetByNameOrDefault("Reports.TransactionReportLimiterEnabled", false);
            isCertificateReportRequestsLimiterEnabled = GetByNameOrDefault("Reports.CertificateReportLimiterEnabled", false);
            isCouponReportRequestsLimiterEnabled = GetByNameOrDefault("Reports.CouponReportLimiterEnabled", false);
            isTransportApiRateLimitsEnabled = GetByNameOrDefault("TransportApi.RateLimitsEnabled", false);
            isDalsCacheWarmupEnabled = GetByNameOrDefault("CacheWarmup.DalsEnabled", true);
            transportApiRateLimitSettingsJson = GetJsonValueByNameOrDefault("TransportApi.RateLimitsSettings", "[]");
            // Read as int? so that a missing or unparseable setting leaves null.
            minimalPosContractsVersion = GetByNameOrDefault<int?>("PosSync.MinimalContractsVersion", null);
            isPosDirectReplyToEnabled = GetByNameOrDefault("PosSync.DirectReplyToEnabled", true);
            isNomenclatureWarmupEnabled = GetByNameOrDefault("Nomenclature.WarmupEnabled", false);
            nomenclatureWarmupCrmIds = GetByNameOrDefault("Nomenclature.WarmupCrmIds", string.Empty)
                .SplitSafe(';')
                .Where(crmId => !string.IsNullOrWhiteSpace(crmId))
                .ToHashSetOrEmpty();

            // Drops null entries, entries with CompanyId of zero or less, and entries whose
            // timeout does not parse.
            var syncCompanyLockWaitTimeoutSettings = GetByNameOrDefault(
                    "PosSync.SyncCompanyLockWaitTimeout",
                    System.Array.Empty<SyncCompanyLockWaitTimeoutSetting>())
                .Where(setting => setting != null && setting.CompanyId > 0)
                .Select(setting => (setting.CompanyId, Timeout: setting.TryGetTimeout(out var timeout) ? timeout : (TimeSpan?)null))
                .Where(setting => setting.Timeout.HasValue)
                .Select(setting => (setting.CompanyId, Timeout: setting.Timeout!.Value));

            // Duplicate entries for one company collapse to the minimum: (7, 10s) and (7, 4s) give
            // 7 → 4s.
            this.syncCompanyLockWaitTimeouts = syncCompanyLockWaitTimeoutSettings
                .GroupBy(setting => setting.CompanyId)
                .ToDictionary(
                    group => group.Key,
                    group => group.Min(setting => setting.Timeout));

            // Entries that are null or fail IsValid are dropped before grouping.
            var incrementalGuestCounterPosFirstThresholdSettings = GetByNameOrDefault(
                    "PosSync.IncrementalGuestCounterPosFirstThreshold",
                    System.Array.Empty<GuestCounterPosFirstThresholdSetting>())
                .Where(setting => setting != null && setting.IsValid());

            // Duplicate companies keep the lowest threshold, in the same way as the timeouts
            // above.
            this.guestCounterPosFirstThresholds = incrementalGuestCounterPosFirstThresholdSettings
                .GroupBy(setting => setting.CompanyId)
                .ToDictionary(
                    group => group.Key,
                    group => group.Min(setting => setting.GuestCountThreshold));
        }

        private bool IsCompanyIdInList(string settingName, short companyId)
        {
            return GetStoredValue(() => settingsStorage.IsCompanyIdInList(settingName, companyId));
        }

        private string GetByNameFast(string name, bool allowMissing = false)
        {
            return GetStoredValue(() =>
            {
                if (!allowMissing)
                    return settingsStorage.Settings[name];

                return settingsStorage.Settings.TryGetValue(name, out var value) ? value : null;
            });
        }

        /// <summary>
        /// The lock is skipped only when a consistency manager exists, no update is pending, and
        /// the cache is verified; otherwise the value is read inside read mode.
        /// </summary>
        private T GetStoredValue<T>(Func<T> getValue)
        {
            // Read into a local once so all three checks apply to the same instance.
            var consistencyManager = ConsistencyManager;
            if (consistencyManager != null && !consistencyManager.UpdateRequired && consistencyManager.IsVerified)
            {
                return getValue();
            }

            using (EnterReadMode())
            {
                return getValue();
            }
        }

		// Быстрое получение записи по Name
		private Dictionary<string, CachedBizSetting> NameIndex = new Dictionary<string, CachedBizSetting>();

		// Конструктор
		internal BizSettingDAL(ISessionManager sessionManager, ICacheConsistencyManager<BizSetting, CachedBizSetting> consistencyManager) : base(sessionManager, MappingRepository.BizSetting, consistencyManager) { }

		// Переиндексация таблицы
        protected override void Reindex()
        {
            // Built before ReindexCustom runs; ToDictionary throws on duplicate names.
            NameIndex = Cache.Values.ToDictionary(e => e.Name);

            ReindexCustom();
        }

		// Получение записи по Name
		public CachedBizSetting TryGetByName(string key)
		{
			// Name lookups always take the read lock and do not use the GetStoredValue fast path.
			using (EnterReadMode())
			{
				CachedBizSetting result;
				return NameIndex.TryGetValue(key, out result) ? result : null;
			}
		}
		public bool TryGetByName(string key, out CachedBizSetting value)
		{
			using (EnterReadMode())
			{
				return NameIndex.TryGetValue(key, out value);
			}
		}
		public CachedBizSetting GetByName(string key)
		{
			// A missing name throws InvalidOperationException that includes the key.
			return TryGetByName(key) ?? throw new System.InvalidOperationException("Entity of type 'CachedBizSetting' not found by Name = '" + key + "'.");
		}
		public bool ExistsByName(string key)
		{
			using (EnterReadMode())
			{
				return NameIndex.ContainsKey(key);
			}
		}

		/// <summary>
		/// Same results as the synchronous lookups, but the read lock is awaited instead of
		/// blocking.
		/// </summary>
		public async Task<CachedBizSetting> TryGetByNameAsync(string key)
		{
			using (await EnterReadModeAsync())
			{
				CachedBizSetting result;
				return NameIndex.TryGetValue(key, out result) ? result : null;
			}
		}
		public async Task<CachedBizSetting> GetByNameAsync(string key)
		{
			return await TryGetByNameAsync(key) ?? throw new System.InvalidOperationException("Entity of type 'CachedBizSetting' not found by Name = '" + key + "'.");
		}
		public async Task<bool> ExistsByNameAsync(string key)
		{
			using (await EnterReadModeAsync())
			{
				return NameIndex.ContainsKey(key);
			}
		}
	}
}
