/*
 * After the schema update, this deletes every Transaction row whose dtype is one of eight listed
 * values. It runs only when the Transaction table exists. It derives from AbstractUpgradeScript
 * rather than the Pos base class.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    public sealed class DeleteObsoleteTransactionsdUpgrade : AbstractUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            CurrentSessionManager.RunTransacted(session =>
            {
                // The name is bracketed because TRANSACTION is a T-SQL reserved word. Returning
                // here only leaves the lambda, so nothing is deleted when the table is absent.
                if (!TableExists("[Transaction]"))
                    return;

                const string query = @"delete from [Transaction] 
                                                            where dtype in ('AddReferentTransaction',
                                                                            'CancelHoldBonusesForPayment',
                                                                            'DiscountCodes',
                                                                            'HoldBonusesForPayment',
                                                                            'ResetRefill',
                                                                            'RefillBalance',
                                                                            'CancelRefillBalance',
                                                                            'MergeWallets')";

                CurrentSessionManager.ExecuteNativeUpdate(query);
            });
        }
    }
}
