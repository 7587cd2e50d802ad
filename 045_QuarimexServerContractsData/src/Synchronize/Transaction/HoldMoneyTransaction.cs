/*
 * A wallet transaction that holds a sum. The constructor only forwards to MoneyWalletTransaction,
 * so ExternalTransactionId and Count must be set afterwards or they stay null.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    [DataContract]
    public class HoldMoneyTransaction : MoneyWalletTransaction
    {
        public HoldMoneyTransaction(Guid id, Guid walletId, decimal sum, decimal? balanceBefore, DateTimeOffset createdOn, Guid? terminalGroupId) 
            : base(id, walletId, sum, balanceBefore, createdOn, terminalGroupId)
        {
            
        }

        public HoldMoneyTransaction()
        {
        }

        [DataMember(Name = "externalTransactionId")]
        public Guid? ExternalTransactionId { get; set; }

        [DataMember(Name = "count")]
        public int? Count { get; set; }
    }
}
