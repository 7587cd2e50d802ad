using Quarimex.Pos.Upgrades;
using NHibernate.Dialect;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class AddTransactionAutoIdUpgrade : AbstractPosUpgradeScript
    {
        /// <summary>
        /// Also runs on fresh databases so the identity column and index always exist.
        /// </summary>
        public override bool RunOnFreshDb => true;

        protected override void UpgradeAfterSchemaUpdated()
        {
            if (CurrentSessionManager.Dialect is SQLiteDialect)
            {
                return;
            }

            // индекс надо удалить, потому что в SqlServerMigrator он никак не отражен
            // и после рестарта система увидит несоответствие БД и маппингов - и будет гонять апгрейдер
            DropIndexSafe("UNQ_AutoId", "Transaction");

            // Column is dropped and re-added so existing rows receive identity values.
            DropColumn("Transaction", "AutoId");
            CurrentSessionManager.ExecuteNativeUpdate("ALTER TABLE [Transaction] ADD AutoId bigint identity");

            // и сразу же пересоздадим
            CreateIndex("UNQ_AutoId", "Transaction", new[] { "AutoId" });
        }
    }
}
