/*
 * Caches system settings, indexes them by name, and offers typed reads of their JSON values with
 * fallbacks to repository defaults. On each ReindexCustom it also builds a SettingsStorage
 * snapshot of name-to-JSON pairs and precomputes a few frequently read flags from it. Name lookups
 * go through NameIndex under the read lock. GetValue and the company-list check read the snapshot
 * through GetStoredValue, which skips the lock when the consistency manager reports a verified,
 * current cache. The safe variants catch lookup and deserialisation failures, log them to an
 * optional logger, and fall back to a default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using jalneLio.Domain.DAL;
using jalneLio.Domain.BO;
using Brarovo.Framework.Common;

namespace jalneLio.Domain.DALV2
{
    public class SystemSettingDAL : DAL<CachedSystemSetting, BO.SystemSetting>
    {
        /// <summary>
        /// Replaced wholesale on each Reindex; setting names must be unique, otherwise ToDictionary
        /// throws.
        /// </summary>
        private Dictionary<string, CachedSystemSetting> NameIndex = new Dictionary<string, CachedSystemSetting>();

        /// <summary>
        /// Replaced in ReindexCustom with a snapshot built from the current cache values.
        /// </summary>
        private SettingsStorage settingsStorage = new SettingsStorage();
        
        internal SystemSettingDAL(
            ISessionManager sessionManager, 
            ICacheConsistencyManager<BO.SystemSetting, CachedSystemSetting> consistencyManager)
            : base(sessionManager, Repositories.SystemSetting, consistencyManager)
        {
        }

        protected override void Reindex()
        {
            NameIndex = Cache.Values.ToDictionary(e => e.Name);

            ReindexCustom();
        }

        public CachedSystemSetting TryGetByName(string key)
        {
            using (EnterReadMode())
            {
                // Returns null rather than throwing for an unknown name; GetByName and
                // GetValue-style helpers build on this behaviour.
                return NameIndex.TryGetValue(key, out var value) ? value : null;
            }
        }

        public bool TryGetByName(string key, out CachedSystemSetting value)
        {
            using (EnterReadMode())
            {
                return NameIndex.TryGetValue(key, out value);
            }
        }

        public CachedSystemSetting GetByName(string key)
        {
            return TryGetByName(key) ??
                throw new InvalidOperationException($"Entity of type '{nameof(CachedSystemSetting)}' not found by Name = '{key}'.");
        }

        public bool ExistsByName(string key)
        {
            using (EnterReadMode())
            {
                return NameIndex.ContainsKey(key);
            }
        }

        public async Task<CachedSystemSetting> TryGetByNameAsync(string key)
        {
            using (await EnterReadModeAsync())
            {
                return NameIndex.TryGetValue(key, out var value) ? value : null;
            }
        }

        public async Task<CachedSystemSetting> GetByNameAsync(string key)
        {
            return await TryGetByNameAsync(key) ??
                throw new InvalidOperationException($"Entity of type '{nameof(CachedSystemSetting)}' not found by Name = '{key}'.");
        }

        public async Task<bool> ExistsByNameAsync(string key)
        {
            using (await EnterReadModeAsync())
            {
                return NameIndex.ContainsKey(key);
            }
        }

        #region Particular settings

        /// <summary>
        /// These properties are recomputed in ReindexCustom and read without any lock. Until the
        /// first reindex they hold their defaults: false for the booleans and null for the
        /// collection.
        /// </summary>
        public bool ForceIndexUsageForPostgres { get; private set; }
        public ICollection<string> BizUsersAllowedToUpdateSmsBalance { get; private set; }
        public bool IsGranularCountersImprovementEnabledForAll { get; private set; }

        /// <summary>
        /// The cached global flag short-circuits, so settingsStorage.IsCompanyIdInList is consulted
        /// only when that flag is false.
        /// </summary>
        public bool IsGranularCountersImprovementEnabled(short companyId) =>
            IsGranularCountersImprovementEnabledForAll || 
            IsCompanyIdInList("RecalculateCounters.GranularCountersImprovementCompanyIds", companyId);

        #endregion

        public T GetValue<T>(string settingName)
        {
            // Reads the raw JSON from the snapshot rather than from NameIndex and has no fallback,
            // so any lookup or parse failure propagates to the caller.
            return GetByNameFast(settingName).FromJson<T>();
        }

        /// <summary>
        /// Безопасно пытается обновить настройку, либо получить дефолтное значение
        /// </summary>
        public bool TryGetValueSafe<T>(string settingName, T defaultSettingValue, out T settingValue, ILog logger = null)
        {
            // The default is assigned first because TryUpdateValueSafe leaves the ref value
            // untouched on every failure path, so the default survives a failure.
            settingValue = defaultSettingValue;
            return TryUpdateValueSafe(settingName, ref settingValue, logger);
        }

        /// <summary>
        /// Безопасно пытается обновить настройку, либо получить дефолтное значение
        /// </summary>
        public bool TryGetValueSafe<T>(string settingName, out T settingValue, ILog logger = null)
        {
            T defaultValue;
            try
            {
                // A failing default lookup is swallowed and replaced with default(T), for example
                // 0 for int or null for a reference type.
                defaultValue = GetDefaultValue<T>(settingName);
            }
            catch
            {
                defaultValue = default;
            }
            return TryGetValueSafe(settingName, defaultValue, out settingValue, logger);
        }
        
        /// <summary>
        /// Безопасно получает текущее значение настройки, либо использует значение загрушки
        /// </summary>
        public T GetValueOrDefault<T>(string settingName, ILog logger = null)
        {
            // Unlike the TryGetValueSafe overload, this method does not catch an exception thrown
            // by the default lookup.
            var defaultValue = GetDefaultValue<T>(settingName);
            return GetValueOrDefault(settingName, defaultValue, logger: logger);
        }

        /// <summary>
        /// Безопасно получает текущее значение настройки, либо использует значение загрушки
        /// </summary>
        public T GetValueOrDefault<T>(string settingName, T defaultSettingValue, ILog logger = null)
        {
            // On failure the out value already equals defaultSettingValue, so both branches return
            // the same value in that case.
            return TryGetValueSafe(settingName, defaultSettingValue, out var value, logger)
                ? value
                : defaultSettingValue;
        }

        public bool TryUpdateValueSafe<T>(string settingName, ref T settingToUpdate, ILog logger = null)
        {
            try
            {
                // Uses the locked NameIndex, not the snapshot, so a missing name is logged and
                // reported as false instead of throwing.
                if (!TryGetByName(settingName, out var setting))
                {
                    logger?.Error($@"Failed to get {settingName} value");
                    return false;
                }

                // Assignment happens only after FromJson succeeds; a parse exception is caught
                // below and leaves settingToUpdate unchanged.
                settingToUpdate = setting.JsonValue.FromJson<T>();
                return true;
            } catch(Exception ex) {
                logger?.Error($@"Failed to get or update {settingName} value", ex);
                return false;
            }
        }

        protected override void ReindexCustom()
        {
            // The base work runs first; then the snapshot and the derived flags are rebuilt from
            // the same Cache values.
            base.ReindexCustom();
            
            // для получения значения настроек используем загрушку SettingsStorage,
            // чтобы не усложнять рефакторинг нешаблонными методами. 
            settingsStorage = new SettingsStorage(
                Cache.Values.ToDictionary(c => c.Name, c => c.JsonValue),
                new[]
                {
                    "RecalculateCounters.GranularCountersImprovementCompanyIds"
                });

            // Each flag passes a fallback and Log to GetValueFromJsonSafe: the repository default
            // for the Postgres flag, an empty string for the user list, and false for the global
            // counters flag.
            ForceIndexUsageForPostgres = settingsStorage
                .GetValueFromJsonSafe<bool>(
                    "Db.ForceIndexUsageForPostgres",
                    GetDefaultValue<bool>("Db.ForceIndexUsageForPostgres"),
                    Log);
            
            var usersAllowedToUpdate = settingsStorage
                .GetValueFromJsonSafe<string>("SmsBalance.BizUsersAllowedToUpdateSmsBalance", "", Log);

            // The stored string is turned into a set, so membership checks on user names are hash
            // lookups.
            BizUsersAllowedToUpdateSmsBalance = usersAllowedToUpdate.SplitSafe().ToHashSetOrEmpty();

            IsGranularCountersImprovementEnabledForAll = settingsStorage
                .GetValueFromJsonSafe<bool>("RecalculateCounters.GranularCountersImprovementForAllIsEnabled", false, Log);
        }

        private static T GetDefaultValue<T>(string settingName)
        {
            // Defaults come from Repositories.SystemSetting rather than from the cached rows, so
            // this helper needs no instance state.
            return Repositories.SystemSetting.GetDefaultValue<T>(settingName);
        }

        private bool IsCompanyIdInList(string settingName, short companyId)
            => GetStoredValue(() => settingsStorage.IsCompanyIdInList(settingName, companyId));
        
        private string GetByNameFast(string name)
            => GetStoredValue(() => settingsStorage.Settings[name]);

        /// <summary>
        /// Гарантирует получение значения из актуального кеша.
        /// Кеш может устаревать, поскольку настройки зачитываются из дерева объектов только при перезагрузке кеша.
        /// </summary>
        private T GetStoredValue<T>(Func<T> getValue)
        {
            // Fast path: when the manager reports no pending update and a verified cache, the
            // snapshot is read without the lock. A null ConsistencyManager fails the pattern, so
            // the read falls through to the locked path.
            if (ConsistencyManager is { UpdateRequired: false, IsVerified: true })
            {
                return getValue();
            }

            using (EnterReadMode())
            {
                return getValue();
            }
        }
        
        /// <summary>
        /// A static logger, used by the flag reads in ReindexCustom.
        /// </summary>
        private static readonly ILog Log = DaldeZaLogManager.GetLogger<SystemSettingDAL>();
    }
}
