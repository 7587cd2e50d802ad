/*
 * After the schema update, drops PosOrderData.AccumulatingDiscountSum inside a transaction, then
 * deletes every Transaction row whose dtype is ApplyAccumulatingDiscount.
 */
using NHibernate;

namespace Quarimex.Pos.Upgrades.Scripts
{
	internal sealed class DeleteAccumulatingDiscountsUpgrade : AbstractPosUpgradeScript
	{
		private const string PosOrderData = "PosOrderData";
		private const string AccumulatingDiscountSum = "AccumulatingDiscountSum";

		protected override void UpgradeAfterSchemaUpdated()
		{
			CurrentSessionManager.RunTransacted(session =>
				{
					// The existence check keeps a rerun from failing on a column that is already
					// gone.
					if (ColumnExists(PosOrderData, AccumulatingDiscountSum))
					{
						DropColumn(PosOrderData, AccumulatingDiscountSum);
					}
				});

			CurrentSessionManager.ExecuteNativeUpdate("DELETE FROM [Transaction] WHERE dtype = 'ApplyAccumulatingDiscount'");
		}
	}
}
