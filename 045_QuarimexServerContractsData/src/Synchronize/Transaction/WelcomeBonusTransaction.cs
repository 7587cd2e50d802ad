/*
 * A wallet transaction whose constructor refuses negative sums; a sum of zero is allowed.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    [DataContract]
    public class WelcomeBonusTransaction : MoneyWalletTransaction
    {
        public WelcomeBonusTransaction()
        {
        }

        public WelcomeBonusTransaction(Guid id, Guid walletId, decimal sum, decimal? balanceBefore, DateTimeOffset createdOn, Guid? terminalGroupId) 
            : base(id, walletId, sum, balanceBefore, createdOn, terminalGroupId)
        {
            // The check runs after the base constructor has already stored Sum, and neither the
            // parameterless constructor nor the Sum setter applies it.
            if (sum < 0)
            {
                throw new ArgumentException("Sum cannot be less than zero.");
            }
        }
    }
}
