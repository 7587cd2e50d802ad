/*
 * After the schema update, calls the transaction repository's
 * RecreateDeletedOrdersForNotSentTransactions inside one transaction. The v2 suffix keeps its Code
 * apart from the base Code.
 */
using Quarimex.Pos.Domain;
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class RestoreLostOrdersForNotExportedTransactionsUpgrade : AbstractPosUpgradeScript
    {
        public override string Code => base.Code + "v2";

        protected override void UpgradeAfterSchemaUpdated()
        {
            CurrentSessionManager.RunTransacted(session =>
            {
                Repositories.Transaction.RecreateDeletedOrdersForNotSentTransactions(session);
            });
        }
    }
}
