namespace Quarimex.Pos.Domain.BO.Transaction
{
    using System;

    using global::jalneLio.Common.Domain.BO.DB;

    /// <summary>
    /// Represents a hold transaction.
    /// </summary>
    /// <remarks>
    /// Hold transactions are not confirmed when they are used for withrawal,
    /// they are confirmed on order close.
    /// </remarks>
    public class HoldMoneyTransaction : MoneyWalletTransaction, IPayFromBalanceTransaction, IWithExternalIdTransaction, IProductMoneyWalletTransaction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HoldMoneyTransaction"/> class.
        /// </summary>
        protected HoldMoneyTransaction()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HoldMoneyTransaction"/> class.
        /// </summary>
        /// <param name="guest">Guest.</param>
        /// <param name="orderId">Order id.</param>
        /// <param name="createdOn">Transaction creation date.</param>
        /// <param name="sum">Transaction sum.</param>
        /// <param name="wallet">Wallet.</param>
        /// <param name="terminalGroupId">Id of terminal group.</param>
        /// <param name="balanceBefore">Balance before the transaction.</param>
        public HoldMoneyTransaction(Guest guest, Guid orderId, DateTimeOffset createdOn, decimal sum, Wallet wallet, Guid? terminalGroupId, decimal? balanceBefore)
            : base(guest, orderId, createdOn, sum, balanceBefore, wallet, terminalGroupId)
        {
        }

        /// <summary>
        /// Gets or sets an id of a transaction in an external system (for example, primary key of a transaction in braratroFront).
        /// </summary>
        public virtual Guid? ExternalTransactionId { get; set; }

        /// <summary>
        /// Count has a public setter. The hold constructor does not set it, so it starts null.
        /// </summary>
        public virtual int? Count { get; set; }
    }
}
