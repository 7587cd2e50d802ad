/*
 * Read-only sum, optional count and wallet of a wallet transaction.
 */
namespace Quarimex.Pos.Domain.BO.Transaction
{
    public interface IProductMoneyWalletTransaction
    {
        decimal Sum { get; }
        int? Count { get; }
        Wallet Wallet { get; }
    }
}
