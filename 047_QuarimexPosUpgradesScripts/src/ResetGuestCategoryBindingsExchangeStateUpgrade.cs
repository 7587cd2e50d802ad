using jalneLio.Common.DBManagement;
using jalneLio.Common.Object;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class ResetGuestCategoryBindingsExchangeStateUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            // Forces guest category bindings to be imported again.
            ResetExchangeState(GuestCategoryBindingsExchange, ExchangeDirection.Import);
        }
    }
}
