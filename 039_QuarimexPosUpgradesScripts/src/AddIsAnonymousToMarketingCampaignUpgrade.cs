/*
 * Before the ORM schema update, adds IsAnonymous to MarketingCampaign as a not-null bit column
 * with "0" passed as its value, but only if the column is missing.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
  public sealed class AddIsAnonymousToMarketingCampaignUpgrade : AbstractUpgradeScriptWithBefore
  {
    protected override void UpgradeBeforeSchemaUpdated()
    {
      if (!this.ColumnExists("MarketingCampaign", "IsAnonymous"))
      {
        this.CreateNotNullColumn("MarketingCampaign", "IsAnonymous", "bit", "0");
      }
    }
  }
}
