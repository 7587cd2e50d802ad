/*
 * After the schema update, zeroes Sum on refill and cancel-refill transactions whose wallet
 * belongs to a program with ProgramType 2, using two native statements.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
	internal sealed class ResetRefillProductWalletTransactionsSumToZeroUpgrade : AbstractPosUpgradeScript
	{
		protected override void UpgradeAfterSchemaUpdated()
		{
			// This first moves a nonzero Sum into Count where Count is 0, so Sum 3, Count 0
			// becomes Count 3, Sum 0; the second statement zeroes every remaining nonzero Sum.
			CurrentSessionManager.ExecuteNativeUpdate(@"
UPDATE [Transaction]
SET Count = Sum,
Sum = 0
WHERE id IN (
   	SELECT t.id
    FROM [Transaction] t
    INNER JOIN Wallet w ON w.Id = t.Wallet
    INNER JOIN Program p ON p.Id = w.ProgramId
    WHERE p.ProgramType = 2 AND 
        dtype IN('RefillWalletFromOrder', 'CancelRefillWalletFromOrder') AND
		t.Count = 0 AND t.Sum != 0)");

			// раздача продуктом - обнулить сумму всех транзакций пополнения/отмены пополнения (все они без количества)
			CurrentSessionManager.ExecuteNativeUpdate(@"
UPDATE [Transaction]
SET Sum = 0
WHERE id IN (
   	SELECT t.id
    FROM [Transaction] t
    INNER JOIN Wallet w ON w.Id = t.Wallet
    INNER JOIN Program p ON p.Id = w.ProgramId
    WHERE Sum <> 0 AND p.ProgramType = 2 AND 
        dtype IN('RefillWalletFromOrder', 'CancelRefillWalletFromOrder'))");
		}
	}
}
