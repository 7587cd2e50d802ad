using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Заказ с информацией о гостях.
    /// </summary>
    [PublicAPI]
    public sealed class Order
    {
        /// <summary>
        /// Позиции в заказе.
        /// </summary>
        [PublicAPI, NotNull]
        public IList<OrderItem> Items { get; private set; }

        /// <summary>
        /// Тип аутентификации гостя.
        /// </summary>
        [PublicAPI]
        public AuthType AuthType { get; private set; }

        /// <summary>
        /// Данные, переданные для аутентификации гостя.
        /// </summary>
        [PublicAPI, CanBeNull]
        public string AuthCredential { get; private set; }

        /// <summary>
        /// Время открытия заказа.
        /// </summary>
        [PublicAPI]
        public DateTimeOffset OpenTime { get; private set; }

        /// <summary>
        /// Время закрытия заказа.
        /// </summary>
        [PublicAPI]
        public DateTimeOffset? CloseTime { get; private set; }

        /// <summary>
        /// Сумма по позициям после скидки
        /// </summary>
        [PublicAPI]
        public decimal SumAfterDiscount { get; private set; }

        /// <summary>
        /// Сумма по позициям после всех скидок и акций
        /// </summary>
        [PublicAPI]
        public decimal SumAfterAllDiscounts { get; private set; }

        /// <summary>
        /// Создание заказа.
        /// </summary>
        /// <param name="items">Позиции заказа.</param>
        /// <param name="authType">Тип аутентификации.</param>
        /// <param name="authCredential">Данные, необходимые для аутентификации.</param>
        /// <param name="openTime">Время открытия заказа.</param>
        /// <param name="closeTime">Время закрытия заказа.</param>
        /// <param name="sumAfterDiscount">Сумма по позициям после скидки</param>
        /// <param name="sumAfterAllDiscounts">Сумма по позициям после всех скидок и акций</param>
        [JsonConstructor]
        public Order([NotNull] IList<OrderItem> items, AuthType authType, [CanBeNull] string authCredential,
            DateTimeOffset openTime, DateTimeOffset? closeTime, decimal sumAfterDiscount,
            decimal? sumAfterAllDiscounts)
        {
            Items = items;
            AuthType = authType;
            AuthCredential = authCredential;
            OpenTime = openTime;
            CloseTime = closeTime;
            SumAfterDiscount = sumAfterDiscount;
            // When the JSON has no total after all discounts, it falls back to the discount sum. A
            // sumAfterDiscount of 500 with null gives 500.
            SumAfterAllDiscounts = sumAfterAllDiscounts ?? sumAfterDiscount;
        }

        /// <summary>
        /// Создание заказа.
        /// </summary>
        /// <param name="context">Конвертер.</param>
        /// <param name="order">Заказ.</param>
        [SuppressMessage("ReSharper", "PossibleNullReferenceException", Justification = "Context checked at entry point")]
        public Order([NotNull] ConvertContext context, [NotNull] LoyaltyProgramEngine.Context.Order order)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (order == null) throw new ArgumentNullException(nameof(order));

            // The order is registered before its items are converted, so it is already mapped
            // while they are built.
            context.Register(order, this);

            // Each item is built with a new OrderItem rather than looked up through the context.
            // Every order conversion therefore creates fresh item models, and each one registers
            // itself.
            Items = order.Items.Select(orderItem => new OrderItem(context, orderItem)).ToList();
            OpenTime = order.OpenTime;
            CloseTime = order.CloseTime;
            SumAfterDiscount = order.SumAfterDiscount;
            // The total is summed from the source items' SumForPayment, not read from the order.
            // Items of 300 and 150 give 450; an empty item list gives 0.
            SumAfterAllDiscounts = order.Items.Sum(i => i.SumForPayment);
            // The enum is mapped through EnumConverters, so this model's AuthType stays separate
            // from the source enum.
            AuthType = EnumConverters.Convert(order.AuthType);
            AuthCredential = order.AuthCredential;
        }

        /// <summary>
        /// Данные для аутентификации гостя.
        /// Пояснение о том, по каким данным выполняется аутентификация гостя.
        /// </summary>
        [PublicAPI, NotNull]
        public string GetAuthInfo()
        {
            // Card and MagnetCard share the card message, and other types give an empty string,
            // never null. string.Format renders a null AuthCredential as empty text.
            switch (AuthType)
            {
                case AuthType.CardNumber:
                case AuthType.CardTrack:
                    return string.Format(Resources.AuthGuestByCard, AuthCredential);
                case AuthType.Phone:
                    return string.Format(Resources.AuthGuestByPhone, AuthCredential);
                default:
                    return string.Empty;
            }
        }
    }
}
