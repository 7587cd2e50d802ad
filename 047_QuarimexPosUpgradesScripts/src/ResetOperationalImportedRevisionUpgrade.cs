/*
 * Resets the import state of the operational exchange after the schema update, through the base
 * ResetExchangeState helper.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class ResetOperationalImportedRevisionUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            ResetExchangeState(OperationalExchange, ExchangeDirection.Import);
        }
    }
}
