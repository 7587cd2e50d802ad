using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Brarovo.Framework.Common.Currency;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Кошелек пользователя.
    /// </summary>
    [PublicAPI]
    // ReSharper disable once InconsistentNaming
    public sealed class UserWallet
    {
        /// <summary>
        /// Уникальный id.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Кошелек, на котором есть этот счет.
        /// </summary>
        [PublicAPI, NotNull]
        public Wallet Wallet { get; private set; }

        /// <summary>
        /// Баланс.
        /// </summary>
        [PublicAPI]
        public decimal Balance { get; private set; }

        /// <summary>
        /// Баланс с учетом валюты.
        /// </summary>
        [PublicAPI, NotNull]
        public string BalanceWithCurrency { get; private set; }

        /// <summary>
        /// Конструктор кошелька пользователя.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <param name="wallet">Кошелек.</param>
        /// <param name="balance">Баланс.</param>
        /// <param name="balanceWithCurrency">Баланс с учетом валюты.</param>
        // ReSharper disable once InconsistentNaming
        [JsonConstructor]
        public UserWallet(Guid id, [NotNull] Wallet wallet, decimal balance, [NotNull] string balanceWithCurrency)
        {
            // BalanceWithCurrency is kept exactly as given and is not rebuilt from balance and
            // currency.
            Id = id;
            Wallet = wallet;
            Balance = balance;
            BalanceWithCurrency = balanceWithCurrency;
        }

        /// <summary>
        /// Конструктор кошелька пользователя.
        /// </summary>
        /// <param name="context">Конвертер.</param>
        /// <param name="userWalletInfo">Информация о кошельке.</param>
        /// <param name="currency">Валюта заведения.</param>
        [SuppressMessage("ReSharper", "PossibleNullReferenceException", Justification = "Context checked at entry point")]
        // ReSharper disable once InconsistentNaming
        public UserWallet([NotNull] ConvertContext context, [NotNull] LoyaltyProgramEngine.Context.IPaymentBalanceInfo userWalletInfo, ICurrency currency)
        {
            // These checks run at run time because [NotNull] is not enforced.
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (userWalletInfo == null) throw new ArgumentNullException(nameof(userWalletInfo));

            // The source is registered before its wallet is converted.
            context.Register(userWalletInfo, this);

            Id = userWalletInfo.Id;
            // The wallet goes through the context, so a wallet already converted there can be
            // shared with other models.
            Wallet = context.ConvertOrGetConverted(userWalletInfo.Wallet);
            Balance = userWalletInfo.Balance;
            // Formatting uses ProgramType from the converted wallet but CustomBonusName from the
            // source wallet. Both must describe the same wallet.
            BalanceWithCurrency = Helpers.ProgramTypeHelper.MoneyToString(userWalletInfo.Balance, Wallet.ProgramType, currency, userWalletInfo.Wallet.CustomBonusName);
        }
    }
}
