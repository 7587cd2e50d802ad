/*
 * Resets the import state of the card masks exchange after the schema update, through the base
 * ResetExchangeState helper.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class ResetCardMasksExchangeStateUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            ResetExchangeState(CardMasksExchange, ExchangeDirection.Import);
        }
    }
}
