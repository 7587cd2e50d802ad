/*
 * After the schema update, drops PosOrderDataApplicableMarketingCampaigns and then PosOrderData,
 * skipping either table when it is absent.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class DeletePosOrderDataUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            if(TableExists("PosOrderDataApplicableMarketingCampaigns"))
                DropTable("PosOrderDataApplicableMarketingCampaigns");

            if (TableExists("PosOrderData"))
                DropTable("PosOrderData");
        }
    }
}
