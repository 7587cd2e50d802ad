/*
 * Before the schema update, adds IsDefaultForNewGuests to GuestCategory as a non-null bit column
 * defaulting to 0, then resets the settings import state.
 */
using NHibernate;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class AddGuestCategoryIsDefaultForNewGuestsUpgrade : AbstractPosUpgradeScriptWithBefore
	{
		private const string GuestCategory = "GuestCategory";
		private const string IsDefaultForNewGuests = "IsDefaultForNewGuests";

		protected override void UpgradeBeforeSchemaUpdated()
		{
			// The guard makes a rerun or a missing table a no-op.
			if(TableExists(GuestCategory) && !ColumnExists(GuestCategory, IsDefaultForNewGuests))
			{
				CreateNotNullColumn(GuestCategory, IsDefaultForNewGuests, "bit", "0");
			}

			ResetExchangeState(SettingsExchange, ExchangeDirection.Import);
		}
	}
}
