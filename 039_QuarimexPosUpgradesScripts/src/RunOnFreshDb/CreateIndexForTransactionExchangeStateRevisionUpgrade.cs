/*
 * Also runs on fresh databases: creates a non-unique, non-clustered index on
 * TransactionExchangeState over Revision and then Id, in that column order.
 */
namespace Quarimex.Pos.Upgrades.Scripts.RunOnFreshDb
{
	internal sealed class CreateIndexForTransactionExchangeStateRevisionUpgrade : AbstractPosUpgradeScript
	{
		public override bool RunOnFreshDb
		{
			get { return true; }
		}

		protected override void UpgradeAfterSchemaUpdated()
		{
			CreateIndex("IDX_TransactionExchangeState_Revision_Id", "TransactionExchangeState",
				isUnique: false, isClustered: false, columns: new[] { "Revision", "Id" });
		}
	}
}
