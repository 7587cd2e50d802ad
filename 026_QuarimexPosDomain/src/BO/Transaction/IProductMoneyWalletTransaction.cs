/*
 * Read-only contract of sum, optional count and wallet, matching the same members of
 * IPayFromBalanceTransaction.
 */
namespace Quarimex.Pos.Domain.BO.Transaction
{
    public interface IProductMoneyWalletTransaction
    {
        decimal Sum { get; }

        int? Count { get; }

        /// <summary>
        /// Wallet for charge.
        /// </summary>
        Wallet Wallet { get; }
    }
}
