using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.Hibernate.DAL.SchemaUpgrade;
using jalneLio.Common.Logging;
using NHibernate.Cfg;

namespace jalneLio.Common.DBManagement
{
	/// <summary>
	/// Brings the database to the schema of the NHibernate mappings and runs the upgrade scripts
	/// of the registry that the DBVersion row does not list as executed: their before-steps, then
	/// the generated schema scripts, then their after-steps. On a fresh database the scripts that
	/// do not run on a fresh database are only recorded.
	/// </summary>
	public class DatabaseManager : IDatabaseManager
	{
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(DatabaseManager), "DbMaintenance");

		private readonly Configuration configuration;
		private readonly IVendorSpecificFactory vendorSpecificFactory;
		private readonly ISessionManager sessionManager;
		private readonly IUpgradesRegistry upgradesRegistry;

		public DatabaseManager(Configuration configuration, IVendorSpecificFactory vendorSpecificFactory,
			ISessionManager sessionManager, IUpgradesRegistry upgradesRegistry)
		{
			this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
			this.vendorSpecificFactory = vendorSpecificFactory ?? throw new ArgumentNullException(nameof(vendorSpecificFactory));
			this.sessionManager = sessionManager ?? throw new ArgumentNullException(nameof(sessionManager));
			this.upgradesRegistry = upgradesRegistry ?? throw new ArgumentNullException(nameof(upgradesRegistry));
		}

		public void UpgradeDataBase()
		{
			var upgradesManager = new HibernateUpgradesManager(configuration, vendorSpecificFactory, sessionManager);
			// Read before any schema change, so it still tells whether the database existed.
			var isFreshDb = upgradesManager.IsFreshDb;
			Log.Info(isFreshDb ? "Creating a new database." : "Upgrading the database.");

			var atStart = upgradesRegistry.AlwaysRunnableAtStartUpgradeScripts;
			var atFinish = upgradesRegistry.AlwaysRunnableAtFinishUpgradeScripts;
			var metaTablesHelper = vendorSpecificFactory.GetMetaTablesHelper();
			var ddlHelper = vendorSpecificFactory.GetDdlHelper();
			var sqlQueryHelper = vendorSpecificFactory.GetSqlQueryHelper();
			foreach (var script in atStart.Concat(upgradesRegistry.UpgradeScripts).Concat(atFinish))
			{
				// Every script gets the fresh-database flag, including scripts that will not run.
				script.Init(sessionManager, metaTablesHelper, ddlHelper, sqlQueryHelper, isFreshDb);
			}

			List<IUpgradeScript> pending;
			using (var connection = upgradesManager.GetConnection())
			{
				// With no DBVersion row nothing counts as executed, so every registry script is
				// pending. The always-runnable lists are not matched by code and run on every
				// upgrade.
				var executed = new HashSet<string>(
					upgradesManager.GetDbVersion(connection)?.ExecutedScripts.Select(s => s.Script) ?? Enumerable.Empty<string>());
				pending = upgradesRegistry.UpgradeScripts.Where(s => !executed.Contains(s.Code)).ToList();
			}
			Log.Info($"{pending.Count} upgrade scripts to run.");

			foreach (var script in atStart.OfType<IUpgradeScriptWithBefore>())
			{
				RunStep(script, "before ORM", script.BeforeUpgradeByOrm);
			}
			// Before-steps run in this order: start, then pending ones (only on an existing
			// database), then finish. All of them run before the schema update.
			if (!isFreshDb)
			{
				foreach (var script in pending.OfType<IUpgradeScriptWithBefore>())
				{
					RunStep(script, "before ORM", script.BeforeUpgradeByOrm);
				}
			}
			foreach (var script in atFinish.OfType<IUpgradeScriptWithBefore>())
			{
				RunStep(script, "before ORM", script.BeforeUpgradeByOrm);
			}

			// The schema update runs between the steps, so before-steps see the old schema and
			// after-steps the new one.
			UpdateSchema(upgradesManager);

			// The version row is created here when missing, after the schema update.
			var dbVersionId = upgradesManager.GetOrCreateDbVersion().Id;
			foreach (var script in atStart)
			{
				RunStep(script, "after ORM", script.AfterUpgradeByOrm);
			}
			var version = Util.GetVersion();
			foreach (var script in pending)
			{
				// On a fresh database a script with RunOnFreshDb false is only recorded as
				// executed.
				if (!isFreshDb || script.RunOnFreshDb)
				{
					RunStep(script, "after ORM", script.AfterUpgradeByOrm);
				}

				// Each script is recorded in its own transaction right after it runs. A later
				// failure leaves the earlier scripts recorded and the failed one pending for the
				// next upgrade.
				sessionManager.RunTransacted(session => session.Get<DBVersion>(dbVersionId)
					.ExecutedScripts.Add(new ExecutedScript(script.Code, SystemTime.Now, version)));
			}
			foreach (var script in atFinish)
			{
				RunStep(script, "after ORM", script.AfterUpgradeByOrm);
			}

			// Only a HibernateSessionManager is marked initialized. An exception above leaves the
			// flag unset.
			if (sessionManager is HibernateSessionManager hibernateSessionManager)
			{
				hibernateSessionManager.DatabaseInitialized = true;
			}
			Log.Info("Database is up to date.");
		}

		/// <summary>
		/// Runs the statements that bring the schema to the mappings, all in one transaction.
		/// </summary>
		private void UpdateSchema(HibernateUpgradesManager upgradesManager)
		{
			List<string> schemaScripts;
			// Statements are generated on a connection that is closed before they run.
			using (var connection = upgradesManager.GetConnection())
			{
				schemaScripts = upgradesManager.GenerateSchemaUpgradeScripts(connection);
			}

			Log.Info($"{schemaScripts.Count} schema statements to run.");
			sessionManager.RunTransacted(session =>
			{
				foreach (var script in schemaScripts)
				{
					Log.Debug(script);
					session.CreateSQLQuery(script).ExecuteUpdate();
				}
			});
		}

		private static void RunStep(IUpgradeScript script, string step, Action action)
		{
			Log.Info($"Running {script.Code} ({step}).");
			action();
		}
	}
}
