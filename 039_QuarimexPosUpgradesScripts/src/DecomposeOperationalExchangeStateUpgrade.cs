/*
 * After the schema update, exchange-state rows tagged OPR are retagged ORD. Then, in one
 * transaction, the orders state's revisions are copied into three other states. The
 * wallet-balances state receives both the imported and the exported revision. The guest-categories
 * and user-wallet-counters states receive only the imported revision. Each changed state is saved
 * through the ExchangeState repository.
 */
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO.ExchangeState;
using jalneLio.Common.Domain.DAL;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class DecomposeOperationalExchangeStateUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            // This runs before the transaction, so the rows are already retagged when the states
            // below are read.
            CurrentSessionManager.ExecuteNativeUpdate("UPDATE ExchangeState set dtype = 'ORD' where dtype = 'OPR'");
            CurrentSessionManager.RunTransacted(session =>
            {
                // GetOrCreate returns a new state if none is stored, and its revisions are then
                // the ones copied.
                var orderExchangeState = Repositories.ExchangeState.GetOrCreateTwoWayExchangeState<OrdersExchangeState>(session);
                var walletExchange = Repositories.ExchangeState.GetOrCreateTwoWayExchangeState<WalletBalancesExchangeState>(session);
                walletExchange.ImportedRevision = orderExchangeState.ImportedRevision;
                walletExchange.ExportedRevision = orderExchangeState.ExportedRevision;
                Repositories.ExchangeState.Update(session, walletExchange);

                var guestCategoryBindingsState = Repositories.ExchangeState.GetOrCreateExchangeState<GuestCategoriesExchangeState>(session);
                guestCategoryBindingsState.ImportedRevision = orderExchangeState.ImportedRevision;
                Repositories.ExchangeState.Update(session, guestCategoryBindingsState);

                var userWalletsState = Repositories.ExchangeState.GetOrCreateExchangeState<UserWalletCountersExchangeState>(session);
                userWalletsState.ImportedRevision = orderExchangeState.ImportedRevision;
                Repositories.ExchangeState.Update(session, userWalletsState);
            });
        }
    }
}
