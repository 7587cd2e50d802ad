/*
 * Abstract base for wallet transactions that cancel an earlier one; it adds the cancelled
 * transaction's id to the inherited wallet money data.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public abstract class CancelMoneyWalletTransaction : MoneyWalletTransaction
    {
        protected CancelMoneyWalletTransaction()
        {
        }

        /// <summary>
        /// The base receives the wallet fields, and this level keeps only the cancelled
        /// transaction's id; CancelHoldMoneyTransaction passes null for balanceBefore.
        /// </summary>
        protected CancelMoneyWalletTransaction(
            Guid id, 
            Guid parentTransactionId,
            Guid walletId, 
            decimal sum,
            decimal? balanceBefore,
            DateTimeOffset createdOn) : base(id, walletId, sum, balanceBefore, createdOn)
        {
            this.ParentTransactionId = parentTransactionId;
        }

        [DataMember(Name = "parentTransactionId")]
        public Guid ParentTransactionId { get; set; }
    }
}
