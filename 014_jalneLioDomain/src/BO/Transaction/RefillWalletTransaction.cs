/*
 * Plain wallet top-up, built either from a user wallet or from explicit login info and wallet id.
 * It can also be linked to a login entry afterwards.
 */
using System;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.DaldeZa;

namespace jalneLio.Domain.BO.Transaction
{
    /// <summary>
    /// Транзакция пополнения счета.
    /// </summary>
    public class RefillWalletTransaction : MoneyWalletTransaction
    {
        protected RefillWalletTransaction() { }

        /// <summary>
        /// The user-wallet form never sets a terminal group.
        /// </summary>
        public RefillWalletTransaction(UserWallet uw, decimal sum, decimal balanceBefore, DateTimeOffset? createdOn = null)
            : base(uw, sum, balanceBefore, createdOn, null)
        {
        }

        public RefillWalletTransaction(SpecificLoginInfo sli, Guid walletId, decimal sum, decimal balanceBefore, DateTimeOffset? createdOn = null, Guid? terminalGroupId = null)
            : base(sli, walletId, sum, balanceBefore, createdOn, terminalGroupId)
        {
        }

        /// <summary>
        /// Neither constructor sets this entry; it stays null until assigned.
        /// </summary>
        public virtual DaldeZaLoginEntry DaldeZaLoginEntry {
            get;
            set;
        }

        /// <summary>
        /// Null-safe, so it yields null when no entry is linked.
        /// </summary>
        public virtual Guid? DaldeZaLoginEntryId => DaldeZaLoginEntry?.Id;

        public override TransactionType TransactionType => TransactionType.RefillWallet;
    }
}
