/*
 * Holds one user wallet's balance: an Id, the WalletInfo that describes the wallet, and a settable
 * Balance, with BalanceSourceType fixed to UserWallet. Equality and hashing use Id and Wallet but
 * not Balance, so the same wallet at two different balances compares equal.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace LoyaltyProgramEngine.Context
{
    /// <inheritdoc cref="IPaymentBalanceInfo"/>
    [DataContract]
    public sealed class UserWalletInfo : IPaymentBalanceInfo
    {

        /// <summary>
        /// Конструктор для создания кошелька пользователя
        /// </summary>
        /// <param name="id">Идентификатор</param>
        /// <param name="wallet">Параметры кошелька пользователя</param>
        /// <param name="balance">Баланс</param>
        public UserWalletInfo([NotNull] Guid id, [NotNull] WalletInfo wallet, decimal balance)
        {
            Id = id;
            Wallet = wallet;
            Balance = balance;
        }

        /// <summary>
        /// Конструктор для создания кошелька пользователя
        /// </summary>
        /// <param name="wallet">Параметры кошелька пользователя</param>
        public UserWalletInfo(WalletInfo wallet)
        {
            // Id and Balance keep their defaults here, so two instances built this way from equal
            // WalletInfo objects compare equal.
            Wallet = wallet;
        }

        /// <summary>
        /// Идентификатор
        /// </summary>
        [DataMember]
        [NotNull]
        public Guid Id { get; private set; }

        /// <summary>
        /// Параметры кошелька
        /// </summary>
        [DataMember]
        [NotNull]
        public WalletInfo Wallet { get; private set; }

        /// <inheritdoc cref="IPaymentBalanceInfo"/>
        [DataMember]
        public BalanceSourceType BalanceSourceType => BalanceSourceType.UserWallet;

        /// <inheritdoc cref="IPaymentBalanceInfo"/>
        [DataMember]
        public decimal Balance { get; set; }

        public override bool Equals(object obj)
        {
            return Equals(obj as UserWalletInfo);
        }

        public override int GetHashCode()
        {
            // Combines the Id hash, scaled by 397, with the Wallet hash, using 0 for a null
            // Wallet, so it covers the same fields that Equals compares.
            return (Id.GetHashCode() * 397) ^ (Wallet != null ? Wallet.GetHashCode() : 0);
        }

        public bool Equals(UserWalletInfo other)
        {
            if (other is null)
            {
                return false;
            }
            // Wallet is compared through WalletInfo's == operator, which handles nulls and
            // compares Id and IsInteger rather than references.
            return other.Id == Id && Wallet == other.Wallet;
        }

        public static bool operator ==(UserWalletInfo one, UserWalletInfo another)
        {
            // The 'is null' pattern avoids calling this operator recursively; a null left side
            // equals only a null right side.
            if (one is null)
            {
                return another is null;
            }
            return one.Equals(another);
        }

        public static bool operator !=(UserWalletInfo one, UserWalletInfo another)
        {
            return !(one == another);
        }
    }
}
