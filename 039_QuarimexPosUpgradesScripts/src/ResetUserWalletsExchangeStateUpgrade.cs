/*
 * Resets the import state of UserWalletsExchange after the schema update through the shared
 * ResetExchangeState helper.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class ResetUserWalletsExchangeStateUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            ResetExchangeState(UserWalletsExchange, ExchangeDirection.Import);
        }
    }
}
