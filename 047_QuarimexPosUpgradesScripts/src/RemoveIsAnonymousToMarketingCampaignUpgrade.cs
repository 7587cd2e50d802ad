/*
 * Before the schema update, drops the IsAnonymous column from MarketingCampaign when it is
 * present.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsObsolete = true)]
    public sealed class RemoveIsAnonymousToMarketingCampaignUpgrade : AbstractUpgradeScriptWithBefore
    {
        protected override void UpgradeBeforeSchemaUpdated()
        {
            // The existence check lets the script pass on databases that never had the column or
            // have already lost it.
            if (ColumnExists("MarketingCampaign", "IsAnonymous"))
            {
                DropColumn("MarketingCampaign", "IsAnonymous");
            }
        }
    }
}
