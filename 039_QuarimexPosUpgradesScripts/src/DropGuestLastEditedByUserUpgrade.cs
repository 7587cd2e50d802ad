/*
 * Drops the LastEditedByUser column from the Guest table after the schema update.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class DropGuestLastEditedByUserUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            DropColumn("Guest", "LastEditedByUser");
        }
    }
}
