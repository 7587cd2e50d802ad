/*
 * Resets the import state of the guests exchange after the schema update; the appended v2 makes
 * this script's Code differ from the plain base Code.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class ResetGuestsImportedRevisionUpgrade : AbstractPosUpgradeScript
    {
        public override string Code => base.Code + "v2"; // имя базовой версии повторно использовалось для другого апгрейда

        protected override void UpgradeAfterSchemaUpdated()
        {
            ResetExchangeState(GuestsExchange, ExchangeDirection.Import);
        }
    }
}
