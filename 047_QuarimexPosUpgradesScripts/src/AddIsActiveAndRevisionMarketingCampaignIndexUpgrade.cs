/*
 * Creates single-column indexes on MarketingCampaign.IsActive and MarketingCampaign.Revision,
 * before the schema update only when the table already exists and again after it unconditionally.
 * RunOnFreshDb is turned back on, and the inherited Code gets a V2 suffix.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class AddIsActiveAndRevisionMarketingCampaignIndexUpgrade : AbstractPosUpgradeScriptWithBefore
    {
        public override string Code => base.Code + "V2";

        public override bool RunOnFreshDb => true;

        protected override void UpgradeBeforeSchemaUpdated()
        {
            if (TableExists("MarketingCampaign"))
            {
                CreateIndexes();
            }
        }

        protected override void UpgradeAfterSchemaUpdated()
        {
            CreateIndexes();
        }

        private void CreateIndexes()
        {
            CreateIndex("IDX_MarketingCampaign_IsActive", "MarketingCampaign", "IsActive");
            CreateIndex("IDX_MarketingCampaign_Revision", "MarketingCampaign", "Revision");
        }
    }
}
