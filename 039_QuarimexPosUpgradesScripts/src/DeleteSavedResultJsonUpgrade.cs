/*
 * After the schema update, drops LoyaltyProgramOrderState.SavedResultJson, but only if that column
 * is still present.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
	internal sealed class DeleteSavedResultJsonUpgrade : AbstractPosUpgradeScript
	{
		protected override void UpgradeAfterSchemaUpdated()
		{
			if (ColumnExists("LoyaltyProgramOrderState", "SavedResultJson"))
			{
				DropColumn("LoyaltyProgramOrderState", "SavedResultJson");
			}
		}
	}
}
