/*
 * Drops MarketingCampaign.IsAnonymous before the schema update when it exists, using
 * AbstractUpgradeScriptWithBefore rather than the Pos base.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    public sealed class RemoveIsAnonymousToMarketingCampaignUpgrade : AbstractUpgradeScriptWithBefore
    {
        protected override void UpgradeBeforeSchemaUpdated()
        {
            if (ColumnExists("MarketingCampaign", "IsAnonymous"))
                DropColumn("MarketingCampaign", "IsAnonymous");
        }
    }
}
