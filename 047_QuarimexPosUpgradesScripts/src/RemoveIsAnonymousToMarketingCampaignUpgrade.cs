using jalneLio.Common.DBManagement;
using jalneLio.Common.Object;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsObsolete = true)]
    public sealed class RemoveIsAnonymousToMarketingCampaignUpgrade : AbstractUpgradeScriptWithBefore
    {
        /// <summary>
        /// Runs before the schema update; the existence check makes reruns and fresh databases a
        /// no-op.
        /// </summary>
        protected override void UpgradeBeforeSchemaUpdated()
        {
            if (ColumnExists("MarketingCampaign", "IsAnonymous"))
            {
                DropColumn("MarketingCampaign", "IsAnonymous");
            }
        }
    }
}
