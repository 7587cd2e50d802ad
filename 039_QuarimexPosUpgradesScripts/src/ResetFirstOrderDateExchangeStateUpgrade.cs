/*
 * Resets the import state of GuestsExchange after the schema update through the shared
 * ResetExchangeState helper.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class ResetFirstOrderDateExchangeStateUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            ResetExchangeState(GuestsExchange, ExchangeDirection.Import);
        }
    }
}
