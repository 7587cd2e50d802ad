/*
 * Deletes ExchangeState rows whose dtype is 'C' after the schema update. Unlike its neighbours, it
 * derives from AbstractUpgradeScript.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    public sealed class DeleteSeriesWithCouponsExchangeStateUpgrade : AbstractUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            // Without the dtype column the DELETE would fail, so the script returns without doing
            // anything.
            if (!ColumnExists("ExchangeState", "dtype"))
            {
                return;
            }

            CurrentSessionManager.ExecuteNativeUpdate("DELETE FROM ExchangeState WHERE dtype = 'C'");
        }
    }
}
