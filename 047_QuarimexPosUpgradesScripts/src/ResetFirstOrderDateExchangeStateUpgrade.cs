/*
 * Resets the import state of the guests exchange after the schema update, through the base
 * ResetExchangeState helper.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class ResetFirstOrderDateExchangeStateUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            ResetExchangeState(GuestsExchange, ExchangeDirection.Import);
        }
    }
}
