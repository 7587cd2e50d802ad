/*
 * Resets the import state of GuestsExchange after the schema update; its Code is the base Code
 * with v2 appended.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class ResetGuestsImportedRevisionUpgrade : AbstractPosUpgradeScript
    {
        public override string Code => $"{base.Code}v2";

        protected override void UpgradeAfterSchemaUpdated()
        {
            ResetExchangeState(GuestsExchange, ExchangeDirection.Import);
        }
    }
}
