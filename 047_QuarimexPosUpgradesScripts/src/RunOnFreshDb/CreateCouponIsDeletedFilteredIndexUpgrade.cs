/*
 * Creates the filtered index IDX_Coupon_Id_IsDeleted_Filtered on Coupon's Id, limited to rows
 * where IsDeleted is 'false'.
 */
using jalneLio.Common.DBManagement;


namespace Quarimex.Pos.Upgrades.Scripts.RunOnFreshDb
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class CreateCouponIsDeletedFilteredIndexUpgrade : AbstractRunOnFreshDbUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            CreateFilteredIndex("IDX_Coupon_Id_IsDeleted_Filtered", "Coupon", false, "IsDeleted = 'false'", "Id");
        }
    }
}
