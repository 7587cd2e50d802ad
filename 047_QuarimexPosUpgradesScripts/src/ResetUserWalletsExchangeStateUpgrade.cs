using jalneLio.Common.DBManagement;
using jalneLio.Common.Object;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class ResetUserWalletsExchangeStateUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            // Forces user wallets to be imported again.
            ResetExchangeState(UserWalletsExchange, ExchangeDirection.Import);
        }
    }
}
