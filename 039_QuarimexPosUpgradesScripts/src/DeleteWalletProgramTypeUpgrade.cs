/*
 * Drops the ProgramType column from the Wallet table after the schema has been updated.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class DeleteWalletProgramTypeUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            DropColumn("Wallet", "ProgramType");
        }
    }
}
