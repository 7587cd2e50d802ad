/*
 * Keeps SQL logging settings for each organization or network id. SetSqlLoggingMode turns the
 * settings for an id into the calling thread's FullSqlLoggerContext. Disposing the returned
 * SqlLoggingMode clears that thread's context.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using jalneLio.Common.Logging;

namespace jalneLio.Common.Hibernate.SqlLogging
{
	public class SqlLoggingModeFactory : ISqlLoggingModeFactory, ISqlLoggingModeSetter
	{
		private class Settings
		{
			public bool LogEverything { get; }

			public bool LogInCommonLog { get; }

			public Settings(bool logEverything, bool logInCommonLog)
			{
				LogEverything = logEverything;
				LogInCommonLog = logInCommonLog;
			}
		}

		private readonly ILog log = DaldeZaLogManager.GetLogger(typeof(SqlLoggingModeFactory));

		private readonly ConcurrentDictionary<Guid, Settings> settingsByOrgOrNetId = new ConcurrentDictionary<Guid, Settings>();

		public SqlLoggingMode SetSqlLoggingMode(Guid orgOrNetId)
		{
			// If this thread already has a context, it is kept and only a warning is logged. The
			// returned object still clears that context when disposed.
			if (SqlLoggingMode.Context.Value == null)
			{
				// An id without settings leaves the context null.
				if (settingsByOrgOrNetId.TryGetValue(orgOrNetId, out var settings))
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
			// Overwrites the settings for an existing id. A thread that already holds a context
			// keeps the old values until its context is cleared.
			settingsByOrgOrNetId[orgOrNetId] = new Settings(logEverything, logInCommonLog);
		}

		public void Reset(Guid orgOrNetId)
		{
			// Removing an id that is not present does nothing.
			settingsByOrgOrNetId.TryRemove(orgOrNetId, out var _);
		}

		public void ResetAll()
		{
			settingsByOrgOrNetId.Clear();
		}

		public Guid[] GetAllOrganizationIds()
		{
			return settingsByOrgOrNetId.Keys.ToArray();
		}
	}
}
