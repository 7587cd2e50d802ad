/*
 * After the schema update, rebuilds Transaction.AutoId as a bigint identity column. The UNQ_AutoId
 * index is dropped before the column it covers, the column is re-added, and then it is indexed
 * again. SQLite databases are skipped entirely.
 */
using NHibernate;
using NHibernate.Dialect;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class AddTransactionAutoIdUpgrade : AbstractPosUpgradeScript
    {
        public override bool RunOnFreshDb => true;

        protected override void UpgradeAfterSchemaUpdated()
        {
			if (CurrentSessionManager.Dialect is SQLiteDialect) 
				return;

			DropIndexSafe("UNQ_AutoId", "Transaction");
            DropColumn("Transaction", "AutoId");
            CurrentSessionManager.ExecuteNativeUpdate("ALTER TABLE [Transaction] ADD AutoId bigint identity");
            CreateIndex("UNQ_AutoId", "Transaction", "AutoId");
        }
    }
}
