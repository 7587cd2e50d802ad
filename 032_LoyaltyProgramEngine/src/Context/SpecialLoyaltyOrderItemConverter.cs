using System;
using System.Collections.Generic;
using System.Linq;
using Iesi.Collections.Generic;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Currency;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// Конвертер элементов заказа в элементы заказа спец. цен
    /// </summary>
    internal static class SpecialLoyaltyOrderItemConverter
    {
        /// <summary>
        /// Конвертировать элементы заказа в элементы заказа спец. цен
        /// </summary>
        /// <param name="items">Элементы заказа</param>
        /// <param name="getModifiers">Учитывать модификаторы</param>
        public static List<SpecialPriceOrderItem> Convert(IEnumerable<LoyaltyOrderItem> items, bool getModifiers)
        {
            // When getModifiers is false, only ProductItem and CompoundComponent lines pass the
            // filter. Grouping by ParentId puts all lines with a null ParentId in one group and
            // the children of each parent in another.
            return items
                .Where(i => getModifiers || i.Type.In(OrderItem.OrderItemType.ProductItem, OrderItem.OrderItemType.CompoundComponent))
                .GroupBy(i => i.ParentId)
                .SelectMany(group => Convert(group.ToList()))
                .ToList();
        }

        static IEnumerable<SpecialPriceOrderItem> Convert(IList<LoyaltyOrderItem> items)
        {
            var result = new List<SpecialPriceOrderItem>();
            // A group holding any compound component must hold nothing else. With getModifiers
            // true, a modifier sharing its ParentId with compound components makes the group
            // mixed, and the conversion throws.
            if (items.Any(gi => gi.Type == OrderItem.OrderItemType.CompoundComponent))
            {
                if (items.All(gi => gi.Type == OrderItem.OrderItemType.CompoundComponent))
                {
                    // All components under one parent become a single special-price item, so they
                    // are matched and discounted together.
                    result.Add(new SpecialPriceOrderItem(items));
                }
                else
                {
                    throw new InvalidCastException("Invalid compound product");
                }
            }
            else
            {
                // Groups without components give one special-price item per line. For example,
                // three top-level products give three items.
                result.AddRange(items.Select(i => new SpecialPriceOrderItem(i)));
            }
            return result;
        }
    }

    /// <summary>
    /// Элемент заказа спец. цены
    /// </summary>
    public class SpecialPriceOrderItem
    {
        public Guid Id { get; private set; }
        IList<LoyaltyOrderItem> Items { get; set; }
        public IEnumerable<Guid> ItemsIds => Items.Select(item => item.Id);
        IList<LoyaltyOrderItem> PayModifiers { get; set; }

        /// <summary>
        /// PayModifiers stays empty until FillPayModifiers runs. For example, lines of 200 and 150
        /// plus a paid modifier of 30 give a Sum of 380.
        /// </summary>
        public decimal Sum => Items.Sum(i => i.SumForDiscounts) + PayModifiers.Sum(i => i.SumForDiscounts);

        private SpecialPriceOrderItem()
        {
            // The Id is new for every instance and is not taken from the order lines. Equality
            // uses only this Id, so converting the same lines twice gives unequal items.
            this.Id = Guid.NewGuid();
            this.PayModifiers = new List<LoyaltyOrderItem>();
        }

        public SpecialPriceOrderItem(LoyaltyOrderItem source) : this()
        {
            Items = new List<LoyaltyOrderItem> { source };
        }

        public SpecialPriceOrderItem(IEnumerable<LoyaltyOrderItem> sources) : this()
        {
            Items = new List<LoyaltyOrderItem>(sources);
        }

        /// <summary>
        /// Заполняет список модификаторов, которые должны быть оплачены
        /// </summary>
        /// <param name="sources"> Список элементов заказа </param>
        public void FillPayModifiers(IList<LoyaltyOrderItem> sources)
        {
            foreach (var item in Items)
            {
                // Only modifiers with a positive SumForDiscounts whose parent is one of Items are
                // taken, so free modifiers are skipped. Each call appends without removing
                // duplicates.
                CollectionHelper.AddRange(PayModifiers, sources.Where(s => s.SumForDiscounts > 0 && s.ParentId == item.Id && s.Type.In(OrderItem.OrderItemType.CommonModifier, OrderItem.OrderItemType.Modifier)));
            }
        }

        /// <summary>
        /// Проверяет соответствие элемента заказа указанной маске
        /// </summary>
        /// <param name="maskType"> Тип маски. </param>
        /// <param name="maskValue"> Значение маски. </param>
        /// <param name="size"> Размер. </param>
        public bool Match(MaskType maskType, string maskValue, string size)
        {
            // An item with no lines matches any mask.
            if (Items.Count == 0)
            {
                return true;
            }

            var wildcardItem = new WildcardItem(maskType, maskValue);
            return Match(wildcardItem, size);
        }

        /// <summary>
        /// Проверяет соответствие элемента заказа указанной маске
        /// </summary>
        /// <param name="wildcard"> Маска </param>
        /// <param name="size"> Размер элемента </param>
        public bool Match(WildcardItem wildcard, string size)
        {
            if (Items.Count == 0)
            {
                return true;
            }

            // A null or empty size becomes null rather than an array holding an empty string.
            var sizes = size.IsNullOrEmpty() ? null : new[] { size };
            return Match(wildcard, sizes);
        }

        /// <summary>
        /// Проверяет соответствие элемента заказа указанной маске
        /// </summary>
        /// <param name="wildcard"> Маска </param>
        /// <param name="sizes"> Размет элементов </param>
        public bool Match(WildcardItem wildcard, string[] sizes)
        {
            // Every line has to match, so one mismatching component fails the whole group.
            return Items.Count == 0 || Items.All(oi => wildcard.MatchWithSizeIfNotEmpty(sizes, oi));
        }

        /// <summary>
        /// Создаёт информацию о применении скидки
        /// </summary>
        /// <param name="setting">Параметры проценной скидки</param>
        public Actions.SpecialPriceAction.SpecialPriceDiscountInfo CreateDiscountPercentageDiscountInfo(
            Actions.SpecialPriceItem setting)
        {
            var discountInfo = new Actions.SpecialPriceAction.SpecialPriceDiscountInfo();
            foreach (var item in Items)
            {
                // The same setting.Quantity is applied to each line and to each paid modifier.
                var info = Actions.SpecialPriceAction.DiscountInfo.CreatePercentDiscountInfo(item.SumForDiscounts, setting.Quantity);
                discountInfo.OrderItemInfos.Add(item, info);
            }

            foreach (var item in PayModifiers)
            {
                var info = Actions.SpecialPriceAction.DiscountInfo.CreatePercentDiscountInfo(item.SumForDiscounts, setting.Quantity);
                discountInfo.OrderItemInfos.Add(item, info);
            }
            return discountInfo;
        }

        /// <summary>
        /// Создаёт информацию о применении скидки
        /// </summary>
        /// <param name="setting">Параметры фиксированной скидки</param>
        /// <param name="organization"> Описание организации</param>
        public Actions.SpecialPriceAction.SpecialPriceDiscountInfo CreateFixedPriceDiscountInfo(
            Actions.SpecialPriceItem setting, Organization organization)
        {
            var discountInfo = new Actions.SpecialPriceAction.SpecialPriceDiscountInfo();
            foreach (var item in Items)
            {
                // The discount is the line sum minus the fixed price times the quantity. For
                // example, SumForDiscounts 500, Amount 2 and a price of 180 give 500 - 360 = 140.
                var info = Actions.SpecialPriceAction.DiscountInfo.CreateDiscountInfo(
                    item.SumForDiscounts - (setting.Quantity * item.Amount),
                    string.Format(Properties.Resources.FixedPriceSuffix,
                        setting.Quantity.MoneyToString(organization.Currency,
                            organization.DecimalPartLength,
                            organization.MinimumDenomination)));
                discountInfo.OrderItemInfos.Add(item, info);
            }

            foreach (var item in PayModifiers)
            {
                // Paid modifiers get a discount equal to their whole sum.
                var info = Actions.SpecialPriceAction.DiscountInfo.CreateMoneyDiscountInfo(item.SumForDiscounts, organization);
                discountInfo.OrderItemInfos.Add(item, info);
            }
            return discountInfo;
        }

        /// <summary>
        /// Создаёт информацию о применении скидки
        /// </summary>
        /// <param name="setting">Параметры денежной скидки</param>
        public Actions.SpecialPriceAction.SpecialPriceDiscountInfo CreateDiscountSumDiscountInfo(Actions.SpecialPriceItem setting, Organization organization)
        {
            var discountInfo = new Actions.SpecialPriceAction.SpecialPriceDiscountInfo();

            foreach (var item in Items)
            {
                // The discount is the smaller of the line sum and setting.Quantity times Amount.
                // For example, 300, 100 and 2 give 100 × 2 = 200. Paid modifiers get no entry
                // here.
                var info = Actions.SpecialPriceAction
                    .DiscountInfo.CreateMoneyDiscountInfo(Math.Min(item.SumForDiscounts, setting.Quantity * item.Amount), organization);
                discountInfo.OrderItemInfos.Add(item, info);
            }

            return discountInfo;
        }

        #region Equals

        /// <summary>
        /// Equality uses only the generated Id, never the lines or the sums.
        /// </summary>
        protected bool Equals(SpecialPriceOrderItem other)
        {
            return Id.Equals(other.Id);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((SpecialPriceOrderItem)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public static bool operator ==(SpecialPriceOrderItem left, SpecialPriceOrderItem right)
        {
            // The static object.Equals returns true for two nulls and false for one null, then
            // calls the overridden Equals.
            return Equals(left, right);
        }

        public static bool operator !=(SpecialPriceOrderItem left, SpecialPriceOrderItem right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
