/*
 * After the schema update, in one transaction, has the transaction repository recreate deleted
 * orders for transactions not yet sent; Code carries a v2 suffix.
 */
using Quarimex.Pos.Domain;

using NHibernate;

namespace Quarimex.Pos.Upgrades.Scripts
{
	internal sealed class RestoreLostOrdersForNotExportedTransactionsUpgrade : AbstractPosUpgradeScript
	{
		public override string Code
		{
			get { return base.Code + "v2"; }
		}

		protected override void UpgradeAfterSchemaUpdated()
		{
			CurrentSessionManager.RunTransacted(session =>
				{
					// удалённые заказы должны вернуться в ПО
					Repositories.Transaction.RecreateDeletedOrdersForNotSentTransactions(session);
				});
		}
	}
}
