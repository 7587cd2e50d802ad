/*
 * Debits a wallet to pay for an order and works out how much that debit changes the wallet
 * balance. Either constructor passes the login info, wallet id, sum, prior balance, creation time
 * and terminal group to the money-wallet base, then attaches the order. For money wallets the
 * contribution is the sum. Integer wallets count units instead, so they need `Count` to be set and
 * throw if it is missing.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.JalneLioOperations;
using jalneLio.Domain.DAL.Counter;

namespace jalneLio.Domain.BO.Transaction
{
    /// <summary>
    /// Транзакция оплаты со счета.
    /// </summary>
    public class PayFromWalletTransaction : MoneyWalletTransaction, IWithExternalIdTransaction,
        IIntegerTransaction, IPosBalanceModifyingTransaction, IAffectCountersTransactionInfo
    {
        protected PayFromWalletTransaction() { }

        /// <summary>
        /// Takes the login info and wallet id from the user wallet and its Wallet, so both must be
        /// non-null.
        /// </summary>
        public PayFromWalletTransaction(UserWallet uw, decimal sum, decimal balanceBefore, JalneLioOrder order,
            DateTimeOffset? createdOn = null, Guid? terminalGroupId = null)
            : base(uw.SpecificLoginInfo, uw.Wallet.Id, sum, balanceBefore, createdOn, terminalGroupId)
        {
            Order = order;
        }

        /// <summary>
        /// Note the argument order here: the order comes before sum and balanceBefore, unlike the
        /// other constructor.
        /// </summary>
        public PayFromWalletTransaction(SpecificLoginInfo sli, Guid walletId, JalneLioOrder order, decimal sum, decimal balanceBefore,
            DateTimeOffset? createdOn = null, Guid? terminalGroupId = null)
            : base(sli, walletId, sum, balanceBefore, createdOn, terminalGroupId)
        {
            Order = order;
        }

        public virtual Guid? ExternalTransactionId { get; set; }

        /// <summary>
        /// Explicit interface member that exposes the base wallet id as nullable; it is excluded
        /// from company export.
        /// </summary>
        [CompanyExportIgnore]
        Guid? IAffectCountersTransactionInfo.WalletId => WalletId;

        public virtual int? Count { get; set; }

        /// <summary>
        /// Reads through Order and Order.Organization, so both must be set before this is read.
        /// </summary>
        [CompanyExportIgnore]
        public virtual Guid OrganizationNetworkId => Order.Organization.Id;

        public virtual decimal? PosBalanceBefore { get; set; }

        public override TransactionType TransactionType => TransactionType.PayFromWallet;

        /// <summary>
        /// Example: Sum 150, Count 3 gives 150 on a money wallet and 3 on an integer wallet.
        /// </summary>
        public override decimal GetBalanceContribution(UserWallet userWallet)
        {
            if (!userWallet.Wallet.IsInteger) return Sum;

            // An integer wallet with no Count is refused instead of falling back to Sum.
            if (!Count.HasValue)
                throw new InvalidOperationException(
                    $"Attempt to apply {GetType().Name} transaction {Id} for integer user wallet {userWallet.Id}, while the transaction has empty {nameof(Count)} value");

            return Count.Value;
        }
    }
}
