using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using daldeZa.SQLite;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.Logging;
using jalneLio.Common.Logging.Log4Net;
using NHibernate.Cfg;

namespace Persistence.Tests
{
	/// <summary>
	/// A SQLite database file in a new temp folder, joined the way the POS host joins it: db.* settings,
	/// the vendor resolver, the vendor's DbInitializer, the NHibernate config template and a session manager.
	/// </summary>
	internal sealed class SqliteTestDatabase : IDisposable
	{
		static SqliteTestDatabase()
		{
			// The database classes take their loggers when first used.
			DaldeZaLogManager.SetLogManager(new Log4NetLogManagerWrapper(), false);
		}

		public SqliteTestDatabase(string configTemplatePath = "Config/NHibernate.Common.config")
		{
			Folder = Path.Combine(Path.GetTempPath(), "persistence-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Folder);
			var settings = new Dictionary<string, string>
			{
				[DatabaseSettings.DbTypeKey] = "Sqlite",
				[DatabaseSettings.ConnectionStringKey] = "Data Source=" + Path.Combine(Folder, "pos.db"),
				[DatabaseSettings.CommandTimeoutKey] = "30"
			};
			Settings = DatabaseSettings.Read(key => settings.TryGetValue(key, out var value) ? value : null);

			Factory = new VendorSpecificFactoryResolver(Settings.DbType, new List<IVendorSpecificFactory>
			{
				new SqliteSpecificFactory(Settings.ToConfigContainer(), false)
			});
			VendorSpecificFactoryContainer.SetVendorSpecificFactory(Factory);
			Factory.GetDbInitializer().WaitConnectionAndInitDb(CancellationToken.None);

			Configuration = HibernateConfigCreator.Create(configTemplatePath, Settings.CommandTimeout, Factory);
			SessionManager = new HibernateSessionManager(Configuration, Factory.GetConnectionStringHelper().GetConnectionString());
		}

		public string Folder { get; }

		public DatabaseSettings Settings { get; }

		public IVendorSpecificFactory Factory { get; }

		public Configuration Configuration { get; }

		public HibernateSessionManager SessionManager { get; }

		public void Dispose()
		{
			SessionManager.SessionFactory.Dispose();
			try
			{
				Directory.Delete(Folder, true);
			}
			catch (IOException)
			{
			}
		}
	}
}
