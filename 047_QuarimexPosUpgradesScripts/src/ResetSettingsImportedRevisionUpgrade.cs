/*
 * Resets the import state of the settings exchange after the schema update; the V9 suffix gives
 * the script a Code apart from the base one.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class ResetSettingsImportedRevisionUpgrade : AbstractPosUpgradeScript
    {
        public override string Code => base.Code + "V9";

        protected override void UpgradeAfterSchemaUpdated()
        {
            ResetExchangeState(SettingsExchange, ExchangeDirection.Import);
        }
    }
}
