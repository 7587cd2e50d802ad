/*
 * Backfills null PosOrder.LastModifiedHash values with 0, then sets the column default to 0 and
 * redefines the column as int.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
	internal sealed class SetOrderLastModifiedHashNotNullUpgrade : AbstractPosUpgradeScript
	{
		protected override void UpgradeAfterSchemaUpdated()
		{
			CurrentSessionManager.ExecuteNativeUpdate("update PosOrder set LastModifiedHash = 0 where LastModifiedHash is null");

			ChangeColumnDefaultValue("PosOrder", "LastModifiedHash", "0");
			ChangeColumn("PosOrder", "LastModifiedHash", "int", true);
		}
	}
}
