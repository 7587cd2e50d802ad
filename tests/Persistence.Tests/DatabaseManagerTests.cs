using System.Linq;
using jalneLio.Common.DBManagement;
using jalneLio.Common.Domain.BO.DB;
using Xunit;

namespace Persistence.Tests
{
	public class DatabaseManagerTests
	{
		[Fact]
		public void UpgradeDataBase_CreatesTheSchemaThenRunsOnlyScriptsNotYetExecuted()
		{
			// A fresh SQLite database per test.
			using (var db = new SqliteTestDatabase())
			{
				var indexScript = new CreateScriptIndexUpgrade();
				// First run: creates the schema, then runs the index script, which runs even on a
				// fresh database.
				new DatabaseManager(db.Configuration, db.Factory, db.SessionManager, new Registry(indexScript)).UpgradeDataBase();

				// A new instance of an already executed script is skipped: executed scripts are
				// recorded by name, as the names asserted below show.
				var indexScriptAgain = new CreateScriptIndexUpgrade();
				var laterScript = new LaterUpgrade();
				new DatabaseManager(db.Configuration, db.Factory, db.SessionManager, new Registry(indexScriptAgain, laterScript)).UpgradeDataBase();

				Assert.Equal(1, indexScript.Runs);
				Assert.Equal(0, indexScriptAgain.Runs);
				Assert.Equal(1, laterScript.Runs);
				Assert.True(db.SessionManager.CallTransacted(s => db.Factory.GetMetaTablesHelper().IndexExistsForTable(s, "IX_ExecutedScripts_Script", "ExecutedScripts")));
				// Sorted, so the order the scripts ran in does not matter.
				var executed = db.SessionManager.CallTransacted(s => s.QueryOver<DBVersion>().List().Single().ExecutedScripts.Select(e => e.Script).OrderBy(c => c).ToArray());
				Assert.Equal(new[] { nameof(CreateScriptIndexUpgrade), nameof(LaterUpgrade) }, executed);
			}
		}

		/// <summary>
		/// Runs on a fresh database too: indexes the table the schema update created.
		/// </summary>
		private sealed class CreateScriptIndexUpgrade : AbstractRunOnFreshDbUpgradeScript
		{
			public int Runs { get; private set; }

			protected override void UpgradeAfterSchemaUpdated()
			{
				Runs++;
				CreateIndex("IX_ExecutedScripts_Script", "ExecutedScripts", "Script");
			}
		}

		private sealed class LaterUpgrade : AbstractUpgradeScript
		{
			public int Runs { get; private set; }

			protected override void UpgradeAfterSchemaUpdated()
			{
				Runs++;
			}
		}

		private sealed class Registry : IUpgradesRegistry
		{
			public Registry(params IUpgradeScript[] scripts)
			{
				UpgradeScripts = scripts;
			}

			/// <summary>
			/// Empty, so only UpgradeScripts are under test.
			/// </summary>
			public IUpgradeScript[] AlwaysRunnableAtStartUpgradeScripts { get; } = new IUpgradeScript[0];

			public IUpgradeScript[] UpgradeScripts { get; }

			public IUpgradeScript[] AlwaysRunnableAtFinishUpgradeScripts { get; } = new IUpgradeScript[0];
		}
	}
}
