/*
 * Gives every OrderItem that lacks a CollectionId its own NEWID() GUID, while existing values
 * stay.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
	internal sealed class SetOrderItemCollectionIdUpgrade : AbstractPosUpgradeScript
	{
		protected override void UpgradeAfterSchemaUpdated()
		{
			CurrentSessionManager.ExecuteNativeUpdate("update OrderItem set CollectionId = NEWID() where CollectionId is null");
		}
	}
}
