/*
 * Resets the import state of GuestLoyaltyCounterExchange after the schema update through the
 * shared ResetExchangeState helper.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class ResetGuestLoyaltyCounterExchangeStateUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            ResetExchangeState(GuestLoyaltyCounterExchange, ExchangeDirection.Import);
        }
    }
}
