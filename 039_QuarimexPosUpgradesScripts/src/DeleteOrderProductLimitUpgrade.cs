/*
 * Drops the OrderProductLimit table after the schema update, and only when it exists.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class DeleteOrderProductLimitUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            if (TableExists("OrderProductLimit"))
                DropTable("OrderProductLimit");
        }
    }
}
