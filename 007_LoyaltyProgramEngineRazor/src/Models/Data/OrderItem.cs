using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Позиция заказа.
    /// Может быть менее (комбо-комплект или модификатор) или более (комбо-источник) одного экземпляра блюда.
    /// </summary>
    [PublicAPI]
    public sealed class OrderItem
    {
        /// <summary>
        /// id позиции заказа.
        /// </summary>
        [PublicAPI]
        public Guid Id { get; private set; }

        /// <summary>
        /// id родительской позиции. Для верхнего элемента в LP - id заказа.
        /// </summary>
        [PublicAPI]
        public Guid? ParentId { get; private set; }

        /// <summary>
        /// Информация о блюде, относящемся к комбо.
        /// </summary>
        [PublicAPI, CanBeNull]
        public ComboItemInformation ComboInformation { get; private set; }

        /// <summary>
        /// Код блюда.
        /// </summary>
        [PublicAPI]
        public string ProductCode { get; private set; }

        /// <summary>
        /// Название блюда.
        /// </summary>
        [PublicAPI]
        public string ProductName { get; private set; }

        /// <summary>
        /// Название категории.
        /// </summary>
        [PublicAPI]
        public string ProductCategory { get; private set; }

        /// <summary>
        /// Размер блюда.
        /// </summary>
        [PublicAPI]
        public string Size { get; private set; }

        /// <summary>
        /// Количество.
        /// </summary>
        [PublicAPI]
        public decimal Amount { get; private set; }

        /// <summary>
        /// Сумма по позиции после скидки
        /// </summary>
        [PublicAPI]
        public decimal SumAfterDiscount { get; private set; }

        /// <summary>
        /// Сумма по позиции после всех скидок и акций
        /// </summary>
        [PublicAPI]
        public decimal SumAfterAllDiscounts { get; private set; }

        /// <summary>
        /// Комментарий.
        /// </summary>
        [PublicAPI]
        public string Comment { get; private set; }

        /// <summary>
        /// Тип элемента.
        /// </summary>
        [PublicAPI]
        public OrderItemType Type { get; private set; }

        /// <summary>
        /// Конструктор элемента.
        /// </summary>
        /// <param name="id">id элемента.</param>
        /// <param name="parentId">id родителя.</param>
        /// <param name="comboInformation">информация о блюде, относящемся к комбо.</param>
        /// <param name="productCode">Код блюда.</param>
        /// <param name="productName">Название блюда.</param>
        /// <param name="productCategory">Название категории.</param>
        /// <param name="size">Размер.</param>
        /// <param name="amount">Количество.</param>
        /// <param name="sumAfterDiscount">Сумма по позиции после скидки</param>
        /// <param name="sumAfterAllDiscounts">Сумма по позиции после всех скидок и акций</param>
        /// <param name="comment">Комментарий.</param>
        /// <param name="type">Тип.</param>
        [JsonConstructor]
        public OrderItem(Guid id, Guid? parentId, [CanBeNull] ComboItemInformation comboInformation,
            string productCode, string productName, string productCategory, string size, decimal amount,
            decimal sumAfterDiscount, decimal? sumAfterAllDiscounts, string comment, OrderItemType type)
        {
            // Values are taken as deserialized, with no null checks.
            Id = id;
            ParentId = parentId;
            ComboInformation = comboInformation;
            ProductCode = productCode;
            ProductName = productName;
            ProductCategory = productCategory;
            Size = size;
            Amount = amount;
            SumAfterDiscount = sumAfterDiscount;
            // Missing JSON totals fall back to the discount sum, as in Order. A sumAfterDiscount
            // of 120 with null gives 120.
            SumAfterAllDiscounts = sumAfterAllDiscounts ?? sumAfterDiscount;
            Comment = comment;
            Type = type;
        }

        /// <summary>
        /// Конструктор элемента.
        /// </summary>
        /// <param name="context">Конвертер.</param>
        /// <param name="orderItem">Позиция заказа.</param>
        [SuppressMessage("ReSharper", "PossibleNullReferenceException", Justification = "Context checked at entry point")]
        public OrderItem([NotNull] ConvertContext context, [NotNull] LoyaltyProgramEngine.Context.OrderItem orderItem)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (orderItem == null) throw new ArgumentNullException(nameof(orderItem));

            // The item is registered before its fields and combo information are converted.
            context.Register(orderItem, this);

            Id = orderItem.Id;
            ParentId = orderItem.ParentId;
            // Combo information is built only when the source has it, so it otherwise stays null
            // as CanBeNull allows. It is not registered, so every item gets its own instance.
            ComboInformation = orderItem.ComboInformation == null ? null : new ComboItemInformation(orderItem.ComboInformation);
            ProductCode = orderItem.ProductCode;
            ProductName = orderItem.ProductName;
            ProductCategory = orderItem.ProductCategory;
            Size = orderItem.Size;
            Amount = orderItem.Amount;
            SumAfterDiscount = orderItem.SumAfterDiscount;
            // The value comes from the source's SumForPayment, the same value Order sums for its
            // total, so item values and the order total agree.
            SumAfterAllDiscounts = orderItem.SumForPayment;
            Comment = orderItem.Comment;
            // The enum is mapped through EnumConverters rather than cast.
            Type = EnumConverters.Convert(orderItem.Type);
        }
    }
}
