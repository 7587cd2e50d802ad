using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Operations;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Операция по оплате с счета гостя.
    /// </summary>
    [PublicAPI]
    public sealed class PayFromBalanceOperation
    {
        /// <summary>
        /// Счет, с которого предлагается списать бонусы.
        /// </summary>
        [PublicAPI]
        [NotNull]
        public Wallet Wallet { get; private set; }

        /// <summary>
        /// id счета в кошельке гостя.
        /// </summary>
        [JsonIgnore]
        [PublicAPI, Obsolete("Выпилить из модели и из документации на help.example. Зачем в чеках id кошелька гостя?")]
        public Guid UserWalletId { get; private set; }

        /// <summary>
        /// Разрешенная сумма списания за день или null, если нет ограничения.
        /// </summary>
        [PublicAPI]
        public decimal? DayLimit { get; private set; }

        /// <summary>
        /// Разрешенная сумма списания за календарную неделю или null, если нет ограничения.
        /// </summary>
        [PublicAPI]
        public decimal? WeekLimit { get; private set; }

        /// <summary>
        /// Разрешенная сумма списания за месяц или null, если нет ограничения.
        /// </summary>
        [PublicAPI]
        public decimal? MonthLimit { get; private set; }

        /// <summary>
        /// Разрешено ли списывать большую сумму бонусов, чем есть на счете?
        /// </summary>
        [PublicAPI]
        public bool AllowMinusBalance { get; private set; }

        /// <summary>
        /// Реальный баланс счета (без учета разрешения ухода в минус).
        /// </summary>
        [PublicAPI]
        public decimal RealBalance { get; private set; }

        /// <summary>
        /// Оставшийся лимит списания со счета.
        /// </summary>
        [PublicAPI]
        [NotNull]
        public PaymentLimit PaymentLimit { get; private set; }

        /// <summary>
        /// Была ли получена операция оффлайн?
        /// </summary>
        [PublicAPI]
        public bool IsOffline { get; private set; }

        /// <summary>
        /// Конструктор операции по оплате с счета гостя.
        /// </summary>
        [JsonConstructor]
        public PayFromBalanceOperation([NotNull] Wallet wallet, decimal? dayLimit, decimal? weekLimit,
            decimal? monthLimit, bool allowMinusBalance, decimal realBalance, [NotNull] PaymentLimit paymentLimit,
            bool isOffline)
        {
            // The JSON constructor never sets UserWalletId, so deserialized instances keep
            // Guid.Empty.
            Wallet = wallet;
            DayLimit = dayLimit;
            WeekLimit = weekLimit;
            MonthLimit = monthLimit;
            AllowMinusBalance = allowMinusBalance;
            RealBalance = realBalance;
            PaymentLimit = paymentLimit;
            IsOffline = isOffline;
        }

        /// <summary>
        /// Конструктор операции по оплате с счета гостя.
        /// </summary>
        /// <param name="context">Конвертер.</param>
        /// <param name="operation">Операция.</param>
        /// <param name="dayLimit">Суммарный лимит за день.</param>
        /// <param name="weekLimit">Суммарный лимит за неделю.</param>
        /// <param name="monthLimit">Суммарный лимит за месяц.</param>
        internal PayFromBalanceOperation([NotNull] ConvertContext context,
            [NotNull] CanPayFromBalanceOperation operation, decimal? dayLimit, decimal? weekLimit, decimal? monthLimit)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (operation == null) throw new ArgumentNullException(nameof(operation));

            // The wallet goes through the context so it can be shared with other models converted
            // there. The operation itself is not registered.
            Wallet = context.ConvertOrGetConverted(operation.Wallet);
            // A missing user wallet id becomes Guid.Empty. The property is JsonIgnore, so it never
            // reaches JSON.
            UserWalletId = operation.UserWalletId ?? Guid.Empty;
            // The three limits come from the caller's arguments, not from the operation.
            DayLimit = dayLimit;
            WeekLimit = weekLimit;
            MonthLimit = monthLimit;
            AllowMinusBalance = operation.AllowMinusBalance;
            RealBalance = operation.RealBalance;
            // PaymentLimit is converted into this model's own type, not shared with the source.
            PaymentLimit = new PaymentLimit(operation.PaymentLimit);
            IsOffline = operation.IsOffline;
        }
    }
}
