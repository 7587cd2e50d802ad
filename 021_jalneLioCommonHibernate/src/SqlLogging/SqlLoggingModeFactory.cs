/*
 * Keeps full SQL logging settings per organization or network ID and turns them into a
 * thread-local context when a scope is opened. Set, Reset and ResetAll change only the stored
 * settings; a context already installed on a thread keeps the flags it copied.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using jalneLio.Common.Logging;

namespace jalneLio.Common.Hibernate.SqlLogging
{
    public class SqlLoggingModeFactory : ISqlLoggingModeFactory, ISqlLoggingModeSetter
    {
        private readonly ILog log = DaldeZaLogManager.GetLogger(typeof(SqlLoggingModeFactory));
        private readonly ConcurrentDictionary<Guid, Settings> settingsByOrgOrNetId = new ConcurrentDictionary<Guid, Settings>();

        public SqlLoggingMode SetSqlLoggingMode(Guid orgOrNetId)
        {
            // A thread gets a context only if it has none yet and its ID has stored settings;
            // otherwise its state is left as it was. A new object is returned in every case, and
            // disposing it clears the thread's context, including a context set by an outer call.
            if (SqlLoggingMode.Context.Value == null)
            {
                if(settingsByOrgOrNetId.TryGetValue(orgOrNetId, out var settings))
                {
                    SqlLoggingMode.Context.Value = new FullSqlLoggerContext(true, orgOrNetId, settings.LogEverything, settings.LogInCommonLog);
                }
            }
            else
            {
                log.Warn("Try to get sqlLogLock twice for the same thread");
            }

            return new SqlLoggingMode();
        }

        public void Set(Guid orgOrNetId, bool logEverything, bool logInCommonLog)
        {
            settingsByOrgOrNetId[orgOrNetId] = new Settings(logEverything, logInCommonLog);
        }

        public void Reset(Guid orgOrNetId)
        {
            settingsByOrgOrNetId.TryRemove(orgOrNetId, out _);
        }

        public void ResetAll()
        {
            settingsByOrgOrNetId.Clear();
        }

        public Guid[] GetAllOrganizationIds()
        {
            return settingsByOrgOrNetId.Keys.ToArray();
        }

        private class Settings
        {
            public Settings(bool logEverything, bool logInCommonLog)
            {
                LogEverything = logEverything;
                LogInCommonLog = logInCommonLog;
            }

            public bool LogEverything { get; }

            public bool LogInCommonLog { get; }
        }
    }
}
