/*
 * Resets the import state of the user wallets exchange after the schema update, through the base
 * ResetExchangeState helper.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class ResetUserWalletsExchangeStateUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            ResetExchangeState(UserWalletsExchange, ExchangeDirection.Import);
        }
    }
}
