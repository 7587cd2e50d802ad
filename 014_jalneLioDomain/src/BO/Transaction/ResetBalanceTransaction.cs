/*
 * Sets a wallet balance to zero as part of a marketing campaign; the caller supplies the sum to
 * apply and the balance before.
 */
using System;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Transaction
{
    /// <summary>
    /// Транзакция обнуления баланса.
    /// </summary>
    public class ResetBalanceTransaction : MoneyWalletTransaction
    {
        protected ResetBalanceTransaction()
        {
        }

        /// <summary>
        /// The campaign id is required and non-nullable here, unlike the nullable base property it
        /// is stored in.
        /// </summary>
        public ResetBalanceTransaction(UserWallet userWallet, decimal sum, decimal balanceBefore, Guid marketingCampaignId,
            DateTimeOffset? createdOn = null, Guid? terminalGroupId = null)
            : base(userWallet, sum, balanceBefore, createdOn, terminalGroupId)
        {
            MarketingCampaignId = marketingCampaignId;
        }

        public override TransactionType TransactionType => TransactionType.ResetBalance;
    }
}
