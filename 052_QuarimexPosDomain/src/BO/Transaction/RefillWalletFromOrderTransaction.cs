/*
 * Wallet transaction recorded for an order, carrying a sum, a prior balance and an optional count.
 * Unlike the pay-from-balance types, it has no external transaction id.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    public class RefillWalletFromOrderTransaction: MoneyWalletTransaction, IProductMoneyWalletTransaction
    {
        protected RefillWalletFromOrderTransaction()
        {
        }

        public RefillWalletFromOrderTransaction(Guest guest, Guid orderId, 
            DateTimeOffset createdOn, decimal sum,
            int? count, decimal? balanceBefore, Wallet wallet, Guid? terminalGroupId) : base(guest, orderId, 
            createdOn, sum, balanceBefore, wallet, terminalGroupId)
        {
            // Count is the only field this class sets itself; MoneyWalletTransaction stores all
            // the others.
            Count = count;
        }

        public virtual int? Count { get; set; }
    }
}
