/*
 * Deletes, after the schema update, every MarketingCampaignAction row whose TypeName names the
 * ResetBalanceAction type, using one native DELETE.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class DeleteObsoleteResetBalanceActionUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            CurrentSessionManager.ExecuteNativeUpdate(
@"DELETE FROM MarketingCampaignAction
WHERE TypeName = 'LoyaltyProgramEngine.Actions.ResetBalanceAction'");
        }
    }
}
