/*
 * Resets the import state of GuestCategoryBindingsExchange after the schema update through the
 * shared ResetExchangeState helper.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class ResetGuestCategoryBindingsExchangeStateUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            ResetExchangeState(GuestCategoryBindingsExchange, ExchangeDirection.Import);
        }
    }
}
