/*
 * Wallet transaction for a welcome bonus, created with no order id and a null prior balance.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    public class WelcomeBonusTransaction : MoneyWalletTransaction
    {
        protected WelcomeBonusTransaction()
        {
        }

        public WelcomeBonusTransaction(Guest guest, Wallet wallet, decimal sum, DateTimeOffset createdOn, Guid? terminalGroupId) : base(guest, createdOn, sum, null, wallet, terminalGroupId)
        {
            // A sum of 0 is accepted and -1 throws. The check runs only after the base constructor
            // has stored the fields.
            if (sum < 0)
            {
                throw new ArgumentException("Sum cannot be less than zero.");
            }
        }
    }
}
