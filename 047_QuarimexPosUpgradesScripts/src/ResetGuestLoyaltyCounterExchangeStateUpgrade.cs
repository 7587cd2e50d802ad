/*
 * Resets the import state of the guest loyalty counter exchange after the schema update, through
 * the base ResetExchangeState helper.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class ResetGuestLoyaltyCounterExchangeStateUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            ResetExchangeState(GuestLoyaltyCounterExchange, ExchangeDirection.Import);
        }
    }
}
