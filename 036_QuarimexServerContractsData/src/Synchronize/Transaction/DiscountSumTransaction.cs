/*
 * Money transaction for a discount sum, optionally tied to an action id; each value goes straight
 * to MoneyTransaction.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class DiscountSumTransaction : MoneyTransaction
    {
        public DiscountSumTransaction(
            Guid id,
            decimal sum,
            DateTimeOffset createdOn,
            Guid? actionId) : base(id, sum, createdOn, actionId)
        {
        }

        public DiscountSumTransaction()
        {
        }
    }
}
