/*
 * After the schema update, sets ImportedRevision to -1 for the settings exchange through
 * ResetExchangeState.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class AllowRegistrationOnlyForCardMasksMatchingGuestsResetRevisionUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            ResetExchangeState(SettingsExchange, ExchangeDirection.Import);
        }
    }
}
