/*
 * Credits a wallet on behalf of an API client, recording that client next to the base money-wallet
 * data.
 */
using System;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.Api;

namespace jalneLio.Domain.BO.Transaction
{
    /// <summary>
    /// Транзакция пополнения счета с помощью апи.
    /// </summary>
    public class RefillWalletFromApiTransaction : MoneyWalletTransaction
    {
        protected RefillWalletFromApiTransaction() { }

        /// <summary>
        /// Uses the user-wallet base constructor with no terminal group; the API client is not
        /// checked for null.
        /// </summary>
        public RefillWalletFromApiTransaction(
            ApiClientLoginEntry apiClient, UserWallet uw, decimal sum, decimal balanceBefore, DateTimeOffset? createdOn = null)
            : base(uw, sum, balanceBefore, createdOn, null)
        {
            ApiClient = apiClient;
        }

        public virtual ApiClientLoginEntry ApiClient { get; set; }

        /// <summary>
        /// Dereferences ApiClient, so it throws when no client is set.
        /// </summary>
        public virtual Guid ApiClientId => ApiClient.Id;

        public override TransactionType TransactionType => TransactionType.RefillWalletFromApi;
    }
}
