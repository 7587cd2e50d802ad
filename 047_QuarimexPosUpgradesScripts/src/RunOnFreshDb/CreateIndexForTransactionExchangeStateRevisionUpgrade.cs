/*
 * Creates a two-column index on TransactionExchangeState keyed by Revision, then Id, and runs on
 * fresh databases too because RunOnFreshDb returns true.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts.RunOnFreshDb
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class CreateIndexForTransactionExchangeStateRevisionUpgrade : AbstractPosUpgradeScript
    {
        public override bool RunOnFreshDb { get { return true; } }

        protected override void UpgradeAfterSchemaUpdated()
        {
            CreateIndex("IDX_TransactionExchangeState_Revision_Id", "TransactionExchangeState", false, false, "Revision", "Id");
        }
    }
}
