/*
 * Drops five columns from PosOrderData after the schema update, with one DropColumn call per
 * column and no table or column check in this class.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class DeleteObsoletePosOrderDataColumnsUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            DropColumn("PosOrderData", "FreeProductsSum");

            DropColumn("PosOrderData", "FreeProductName");
            DropColumn("PosOrderData", "FrontPaymentSum");
            DropColumn("PosOrderData", "LoyaltyDiscountFixed");
            DropColumn("PosOrderData", "AppliedDiscountSum");
        }
    }
}
