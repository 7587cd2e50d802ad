/*
 * Keeps logging settings per id in a concurrent dictionary. On request it installs a
 * FullSqlLoggerContext for the current thread, but only when settings exist for that id. Set,
 * Reset and ResetAll edit the settings, and SetSqlLoggingMode returns a SqlLoggingMode whose
 * disposal clears the thread's context.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using jalneLio.Common.Logging;

namespace jalneLio.Common.Hibernate.SqlLogging
{
	public sealed class SqlLoggingModeFactory : ISqlLoggingModeFactory, ISqlLoggingModeSetter
	{
		private readonly ILog log = DaldeZaLogManager.GetLogger(typeof(SqlLoggingModeFactory), "DAL");
		private readonly ConcurrentDictionary<Guid, Settings> settingsByOrgOrNetId = new ConcurrentDictionary<Guid, Settings>();

		public SqlLoggingModeFactory()
		{
		}

		public SqlLoggingMode SetSqlLoggingMode(Guid orgOrNetId)
		{
			// If the thread already has a context, that context is kept and a warning is logged.
			// The returned scope still clears the context on dispose, which also ends the outer
			// scope's context.
			if (SqlLoggingMode.Context.Value == null)
			{
				if (settingsByOrgOrNetId.TryGetValue(orgOrNetId, out var settings))
					SqlLoggingMode.Context.Value = new FullSqlLoggerContext(true, orgOrNetId, settings.LogEverything, settings.LogInCommonLog);
			}
			else
				log.Warn("Try to get sqlLogLock twice for the same thread");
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

		public void ResetAll() => settingsByOrgOrNetId.Clear();

		public Guid[] GetAllOrganizationIds() => settingsByOrgOrNetId.Keys.ToArray();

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
