using System;
using System.Configuration;
using System.Globalization;
using jalneLio.Common.Domain;

namespace jalneLio.Common.Hibernate
{
	/// <summary>
	/// The database settings of an application: db.type (a DbTypes name: Sqlite, MsSql, LocalDb),
	/// db.connection_string, db.connection_string.master (defaults to the connection string) and
	/// db.command_timeout (seconds).
	/// </summary>
	public sealed class DatabaseSettings
	{
		public const string DbTypeKey = "db.type";
		public const string ConnectionStringKey = "db.connection_string";
		public const string MasterConnectionStringKey = "db.connection_string.master";
		public const string CommandTimeoutKey = "db.command_timeout";

		private DatabaseSettings(DbTypes dbType, string connectionString, string masterConnectionString, int commandTimeout)
		{
			DbType = dbType;
			ConnectionString = connectionString;
			MasterConnectionString = masterConnectionString;
			CommandTimeout = commandTimeout;
		}

		public DbTypes DbType { get; }

		public string ConnectionString { get; }

		public string MasterConnectionString { get; }

		public int CommandTimeout { get; }

		/// <summary>
		/// Reads the settings through getSetting, which returns null for a missing key.
		/// </summary>
		public static DatabaseSettings Read(Func<string, string> getSetting)
		{
			if (getSetting == null)
				throw new ArgumentNullException(nameof(getSetting));

			var dbTypeValue = GetRequired(getSetting, DbTypeKey);
			if (!Enum.TryParse(dbTypeValue.Trim(), true, out DbTypes dbType) || !Enum.IsDefined(typeof(DbTypes), dbType))
				throw new ConfigurationErrorsException($"Setting '{DbTypeKey}' has unknown database type '{dbTypeValue}'.");

			var connectionString = GetRequired(getSetting, ConnectionStringKey);
			var masterConnectionString = getSetting(MasterConnectionStringKey);
			var commandTimeoutValue = GetRequired(getSetting, CommandTimeoutKey);
			if (!int.TryParse(commandTimeoutValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out var commandTimeout) || commandTimeout < 0)
				throw new ConfigurationErrorsException($"Setting '{CommandTimeoutKey}' must be a number of seconds, not '{commandTimeoutValue}'.");

			return new DatabaseSettings(dbType, connectionString,
				string.IsNullOrWhiteSpace(masterConnectionString) ? connectionString : masterConnectionString, commandTimeout);
		}

		/// <summary>
		/// The connection strings for a vendor factory; the POS keeps no separate Quartz database.
		/// </summary>
		public DatabaseConfigContainer ToConfigContainer()
		{
			return new DatabaseConfigContainer(ConnectionString, MasterConnectionString, null);
		}

		private static string GetRequired(Func<string, string> getSetting, string key)
		{
			var value = getSetting(key);
			if (string.IsNullOrWhiteSpace(value))
				throw new ConfigurationErrorsException($"Setting '{key}' is missing.");
			return value;
		}
	}
}
