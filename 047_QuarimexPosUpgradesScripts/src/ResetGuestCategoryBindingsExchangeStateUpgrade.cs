/*
 * Resets the import state of the guest category bindings exchange after the schema update, through
 * the base ResetExchangeState helper.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class ResetGuestCategoryBindingsExchangeStateUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            ResetExchangeState(GuestCategoryBindingsExchange, ExchangeDirection.Import);
        }
    }
}
