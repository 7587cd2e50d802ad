/*
 * Builds per-company lookups of custom counter settings on top of the generic entity cache it
 * inherits. Each time the base cache rebuilds its indexes, ReindexCustom groups every cached
 * setting by company and by period into two maps. One map holds all settings; the other holds only
 * those whose Readiness is not NotEnabled. The public lookups enter read mode first, so a pending
 * cache update and reindex run before the maps are read. TryGetReadyByCompanyId narrows the
 * enabled map further to settings whose Readiness is Ready.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.Counter;

namespace jalneLio.Domain.DALV2
{
    public class CustomCounterSettingsDAL : DAL<CachedCustomCounterSettings, CustomCounterSettings>
    {
        /// <summary>
        /// Company id to period to setting. It holds every cached setting whose Readiness is
        /// anything other than NotEnabled, so it includes settings that are not yet Ready.
        /// </summary>
        private IReadOnlyDictionary<short, IReadOnlyDictionary<CounterPeriod, CachedCustomCounterSettings>> enabledSettingsByCompany =
            new Dictionary<short, IReadOnlyDictionary<CounterPeriod, CachedCustomCounterSettings>>();
        private IReadOnlyDictionary<short, IReadOnlyDictionary<CounterPeriod, CachedCustomCounterSettings>> allSettingsByCompany =
            new Dictionary<short, IReadOnlyDictionary<CounterPeriod, CachedCustomCounterSettings>>();
        /// <summary>
        /// Used as the initial capacity of each per-company period map and as headroom when the
        /// company maps are rebuilt.
        /// </summary>
        private const int CustomCountersAmount = 5;

        internal CustomCounterSettingsDAL(ISessionManager sessionManager, ICacheConsistencyManager<CustomCounterSettings, CachedCustomCounterSettings> consistencyManager)
            : base(sessionManager, jalneLio.Domain.DAL.Repositories.CustomCounterSettings, consistencyManager)
        {
        }

        public bool TryGetByCompanyId(short companyId, CounterPeriod period, out CachedCustomCounterSettings settings)
        {
            // Entering read mode brings the cache up to date and reindexes it if an update is
            // pending, so the lookup below reads the latest maps.
            using (EnterReadMode()) settings = null;
            return allSettingsByCompany.TryGetValue(companyId, out var baseSettings) && baseSettings.TryGetValue(period, out settings);
        }
        /// <summary>
        /// Returns a setting only when it is in the enabled map and its Readiness is exactly Ready.
        /// In every other case the out value is reset to null and the method returns false.
        /// </summary>
        public bool TryGetReadyByCompanyId(short companyId, CounterPeriod period, out CachedCustomCounterSettings settings)
        {
            if (TryGetEnabledByCompanyId(companyId, period, out settings) && settings.Readiness == CounterReadiness.Ready)
                return true;
            settings = null;
            return false;
        }
        public bool TryGetEnabledByCompanyId(short companyId, CounterPeriod period, out CachedCustomCounterSettings settings)
        {
            using (EnterReadMode()) settings = null;
            return enabledSettingsByCompany.TryGetValue(companyId, out var enabledSettings) && enabledSettings.TryGetValue(period, out settings);
        }
        public bool TryGetAllEnabledByCompanyId(short companyId, out IReadOnlyDictionary<CounterPeriod, CachedCustomCounterSettings> enabledSettings)
        {
            using (EnterReadMode()) enabledSettings = null;
            return enabledSettingsByCompany.TryGetValue(companyId, out enabledSettings);
        }
        public bool TryGetAllByCompanyId(short companyId, out IReadOnlyDictionary<CounterPeriod, CachedCustomCounterSettings> allSettings)
        {
            using (EnterReadMode()) allSettings = null;
            return allSettingsByCompany.TryGetValue(companyId, out allSettings);
        }
        public bool HasCompanyAnyCustomCounterSettings(short companyId)
        {
            using (EnterReadMode()) return allSettingsByCompany.ContainsKey(companyId);
        }

        protected override void Reindex()
        {
            ReindexCustom();
        }

        /// <summary>
        /// Builds fresh maps and assigns them only at the end, so a reader holding a reference sees
        /// either the complete old index or the complete new one. If two cached settings share a
        /// company and a period, the one enumerated later overwrites the earlier one.
        /// </summary>
        protected override void ReindexCustom()
        {
            base.ReindexCustom();
            var newEnabledAndReadySettingsByCompany = CreateNewDictionary(enabledSettingsByCompany.Count);
            var newAllSettingsByCompany = CreateNewDictionary(allSettingsByCompany.Count);
            var enabledAndReadyByCompany = Cache.Values.GroupBy(s => s.CompanyId, s => s);
            foreach (var settingsByCompany in enabledAndReadyByCompany)
            {
                Dictionary<CounterPeriod, CachedCustomCounterSettings> settingsByPeriodEnabledAndReady = null;
                Dictionary<CounterPeriod, CachedCustomCounterSettings> settingsByPeriodAll = null;
                foreach (var settings in settingsByCompany)
                {
                    if (settingsByPeriodAll == null)
                        settingsByPeriodAll = new Dictionary<CounterPeriod, CachedCustomCounterSettings>(CustomCountersAmount);
                    settingsByPeriodAll[settings.Period] = settings;
                    if (settings.Readiness != CounterReadiness.NotEnabled)
                    {
                        if (settingsByPeriodEnabledAndReady == null)
                            settingsByPeriodEnabledAndReady = new Dictionary<CounterPeriod, CachedCustomCounterSettings>(CustomCountersAmount);
                        settingsByPeriodEnabledAndReady[settings.Period] = settings;
                    }
                }
                if (settingsByPeriodAll != null)
                    newAllSettingsByCompany[settingsByCompany.Key] = settingsByPeriodAll;
                if (settingsByPeriodEnabledAndReady != null)
                    newEnabledAndReadySettingsByCompany[settingsByCompany.Key] = settingsByPeriodEnabledAndReady;
            }
            allSettingsByCompany = newAllSettingsByCompany;
            enabledSettingsByCompany = newEnabledAndReadySettingsByCompany;
        }

        /// <summary>
        /// Presizes from the previous company count plus a margin. For example, 10 companies gives
        /// a capacity of 15, while a count of 0 uses the default capacity.
        /// </summary>
        private static Dictionary<short, IReadOnlyDictionary<CounterPeriod, CachedCustomCounterSettings>> CreateNewDictionary(int oldCount)
        {
            return oldCount > 0 ? new Dictionary<short, IReadOnlyDictionary<CounterPeriod, CachedCustomCounterSettings>>(oldCount + CustomCountersAmount)
                : new Dictionary<short, IReadOnlyDictionary<CounterPeriod, CachedCustomCounterSettings>>();
        }
    }
}
