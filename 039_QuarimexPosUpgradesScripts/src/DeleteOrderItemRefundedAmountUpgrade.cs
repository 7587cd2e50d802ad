/*
 * After the schema update, drops OrderItem.RefundedAmount without first checking that the column
 * exists.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
	internal sealed class DeleteOrderItemRefundedAmountUpgrade : AbstractPosUpgradeScript
	{
		protected override void UpgradeAfterSchemaUpdated()
		{
			DropColumn("OrderItem", "RefundedAmount");
		}
	}
}
