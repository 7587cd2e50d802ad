/*
 * After the schema update, rewrites every GuestsCheckinMode: 0 becomes 1, and any other value,
 * null included, becomes 3.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
	internal sealed class DecomposeGuestsCheckinModeToFlagsUpgrade : AbstractPosUpgradeScript
	{
		protected override void UpgradeAfterSchemaUpdated()
		{
			CurrentSessionManager.ExecuteNativeUpdate(@"
update OrganizationSettings
set GuestsCheckinMode = case when GuestsCheckinMode = 0 then 1 else 3 end;");
		}
	}
}
