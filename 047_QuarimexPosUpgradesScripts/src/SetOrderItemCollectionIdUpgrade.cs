/*
 * Gives every OrderItem whose CollectionId is null its own new value from NEWID(), one per row;
 * rows that already have one are kept.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class SetOrderItemCollectionIdUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            CurrentSessionManager.ExecuteNativeUpdate("update OrderItem set CollectionId = NEWID() where CollectionId is null");
        }
    }
}
