/*
 * Copies Sum into the null Count of RefillWalletFromOrder and CancelRefillWalletFromOrder
 * transactions whose wallet's program has ProgramType 2. Other transactions keep their Count.
 */
using Quarimex.Pos.Upgrades;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class FixRefillProductWalletTransactionsUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated() {
            CurrentSessionManager.ExecuteNativeUpdate(@"UPDATE [Transaction]
SET Count = Sum
WHERE id IN (
    SELECT t.id
    FROM[Transaction] t
    INNER JOIN[Wallet] w
        ON t.Wallet = w.Id
    INNER JOIN[Program] p
        ON w.ProgramId = p.Id
    WHERE t.Count IS NULL AND
        p.ProgramType = 2 AND dtype IN('RefillWalletFromOrder', 'CancelRefillWalletFromOrder'))");
        }
    }
}
