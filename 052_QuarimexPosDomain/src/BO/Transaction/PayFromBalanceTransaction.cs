/*
 * Confirmed payment from a guest's wallet balance for an order, adding an optional external
 * transaction id and a count to MoneyWalletTransaction.
 * PayFromBalanceTransactionUnconfirmed.GetConfirmed builds it, and the public constructor can also
 * build it directly.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    public class PayFromBalanceTransaction: MoneyWalletTransaction, IWithExternalIdTransaction, IProductMoneyWalletTransaction, IPayFromBalanceTransaction
    {
        protected PayFromBalanceTransaction()
        {
        }

        public PayFromBalanceTransaction(Guest guest, Guid orderId, 
            DateTimeOffset createdOn, Wallet wallet, decimal sum, decimal? balanceBefore,
            Guid? terminalGroupId) : base(guest, orderId, createdOn, sum, balanceBefore, wallet, terminalGroupId)
        {
        }

        public virtual Guid? ExternalTransactionId { get; set; }
        public virtual int? Count { get; set; }
    }
}
