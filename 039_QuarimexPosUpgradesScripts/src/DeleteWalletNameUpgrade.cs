/*
 * Drops the Name column from the Wallet table after the schema has been updated.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class DeleteWalletNameUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            DropColumn("Wallet", "Name");
        }
    }
}
