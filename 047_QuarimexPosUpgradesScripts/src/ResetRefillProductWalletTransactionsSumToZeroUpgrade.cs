/*
 * Sets Sum to zero, in two native updates, on RefillWalletFromOrder and
 * CancelRefillWalletFromOrder transactions whose wallet belongs to a program with ProgramType 2.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
	[UpgradeScript(IsSystem = false)]
	internal sealed class ResetRefillProductWalletTransactionsSumToZeroUpgrade : AbstractPosUpgradeScript
	{
		protected override void UpgradeAfterSchemaUpdated()
		{
			// This runs first so no amount is lost: where Count is 0, the amount moves into Count
			// before Sum is cleared, so Count 0, Sum 3 becomes Count 3, Sum 0.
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
			// Clears any Sum still nonzero, meaning rows that already had a Count; their Count is
			// left as it was.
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
