/*
 * Before the schema update, adds a non-null bit IsDefaultForNewGuests column defaulting to 0 to
 * GuestCategory when that table exists without it. It then resets the settings exchange
 * ImportedRevision to -1, which happens even when the table is missing.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class AddGuestCategoryIsDefaultForNewGuestsUpgrade : AbstractPosUpgradeScriptWithBefore
    {
        private const string GuestCategory = nameof(GuestCategory);
        private const string IsDefaultForNewGuests = nameof(IsDefaultForNewGuests);

        protected override void UpgradeBeforeSchemaUpdated()
        {
            if (TableExists(GuestCategory))
            {
                if (!ColumnExists(GuestCategory, IsDefaultForNewGuests))
                {
                    CreateNotNullColumn(GuestCategory, IsDefaultForNewGuests, "bit", "0");
                }
            }

            ResetExchangeState(SettingsExchange, ExchangeDirection.Import);
        }
    }
}
