using jalneLio.Common.DBManagement;
using jalneLio.Common.Object;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class ResetGuestLoyaltyCounterExchangeStateUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            // Forces guest loyalty counters to be imported again.
            ResetExchangeState(GuestLoyaltyCounterExchange, ExchangeDirection.Import);
        }
    }
}
