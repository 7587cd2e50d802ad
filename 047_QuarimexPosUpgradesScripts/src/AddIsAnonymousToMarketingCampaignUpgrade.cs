/*
 * Before the schema update, adds a non-null bit IsAnonymous column defaulting to 0 to
 * MarketingCampaign when that column is absent.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    public sealed class AddIsAnonymousToMarketingCampaignUpgrade : AbstractUpgradeScriptWithBefore
    {
        protected override void UpgradeBeforeSchemaUpdated()
        {
            if (!ColumnExists("MarketingCampaign", "IsAnonymous"))
            {
                CreateNotNullColumn("MarketingCampaign", "IsAnonymous", "bit", "0");
            }
        }
    }
}
