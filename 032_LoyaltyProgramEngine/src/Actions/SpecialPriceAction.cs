using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Currency;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Operations;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Особые цены: for each item of the settings, the order lines that match its mask get a
    /// percent discount, a sum discount, a fixed price, or are kept without discount.
    /// </summary>
    public class SpecialPriceAction : BaseSpecialPriceAction, IAction
    {
        public bool ChangesOrderSum => true;

        /// <summary>
        /// Order among special price actions (and before percent discounts): the first kind of price
        /// of the settings, so percent discounts go before sum discounts and fixed prices.
        /// </summary>
        public int Priority
        {
            get
            {
                var items = InternalSettings.CurrentSettings.Items;
                return items == null || items.Count == 0 ? 0 : (int)items.Min(i => i.SpecialPriceType);
            }
        }

        public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
        {
            var settings = InternalSettings.CurrentSettings;
            if (settings.Items == null || settings.Items.Count == 0)
            {
                return NoOperations;
            }

            var orderItems = context.OrderItems.Where(i => !i.Claimed).ToList();
            var operations = new List<BaseOperation>();
            foreach (var setting in settings.Items)
            {
                var specialItems = SpecialLoyaltyOrderItemConverter.Convert(orderItems, settings.IncludeModifiers)
                    .Where(i => i.Sum > 0 && i.Match(setting.MaskType, setting.MaskValue, setting.Size))
                    .ToList();
                foreach (var specialItem in FilterByMask(specialItems, setting.ApplyMaskFilter, factory.Multiplier))
                {
                    if (!settings.IncludeModifiers)
                    {
                        specialItem.FillPayModifiers(orderItems);
                    }

                    var discountInfo = GetDiscountInfo(specialItem, setting, context.Organization);
                    if (discountInfo == null)
                    {
                        // Without discount: the lines are kept from the discounts that follow.
                        foreach (var item in orderItems.Where(i => specialItem.ItemsIds.Contains(i.Id)))
                        {
                            item.Claimed = true;
                        }
                        continue;
                    }

                    foreach (var pair in discountInfo.OrderItemInfos.Where(p => p.Value.Sum > 0))
                    {
                        operations.AddIfNotNull(factory.CreateOrderItemDiscountOperation(pair.Key, pair.Value.Sum, pair.Value.Comment, forceClaim: true));
                    }
                }
            }

            return operations;
        }

        private static IEnumerable<SpecialPriceOrderItem> FilterByMask(IEnumerable<SpecialPriceOrderItem> items, ApplyMaskFilter filter, int multiplier)
        {
            switch (filter)
            {
                case ApplyMaskFilter.CheapestProduct:
                    return LoyaltyOrderItemHelper.GetCheapestProduct(multiplier, items).ToList();
                case ApplyMaskFilter.MostExpensiveProduct:
                    return LoyaltyOrderItemHelper.GetMostExpensiveProduct(multiplier, items).ToList();
                default:
                    return items;
            }
        }

        private static SpecialPriceDiscountInfo GetDiscountInfo(SpecialPriceOrderItem item, SpecialPriceItem setting, Organization organization)
        {
            switch (setting.SpecialPriceType)
            {
                case SpecialPriceType.DiscountPercentage:
                    return item.CreateDiscountPercentageDiscountInfo(setting);
                case SpecialPriceType.DiscountSum:
                    return item.CreateDiscountSumDiscountInfo(setting, organization);
                case SpecialPriceType.FixedPrice:
                    return item.CreateFixedPriceDiscountInfo(setting, organization);
                case SpecialPriceType.WithoutDiscount:
                    return null;
                default:
                    throw new ArgumentOutOfRangeException(nameof(setting.SpecialPriceType), setting.SpecialPriceType, null);
            }
        }

        /// <summary>
        /// Discounts of the order lines of one special price item.
        /// </summary>
        public sealed class SpecialPriceDiscountInfo
        {
            public Dictionary<LoyaltyOrderItem, DiscountInfo> OrderItemInfos { get; } = new Dictionary<LoyaltyOrderItem, DiscountInfo>();
        }

        /// <summary>
        /// Discount of one order line and the comment shown with it.
        /// </summary>
        public sealed class DiscountInfo
        {
            private DiscountInfo(decimal sum, string comment)
            {
                Sum = sum;
                Comment = comment;
            }

            public decimal Sum { get; }

            public string Comment { get; }

            /// <summary>
            /// A negative sum (a fixed price above the line's sum) gives no discount.
            /// </summary>
            public static DiscountInfo CreateDiscountInfo(decimal sum, string comment)
            {
                return new DiscountInfo(Math.Max(sum, 0), comment);
            }

            public static DiscountInfo CreatePercentDiscountInfo(decimal sum, decimal percent)
            {
                return CreateDiscountInfo(sum * percent / 100, percent.ToString("0.##") + "%");
            }

            public static DiscountInfo CreateMoneyDiscountInfo(decimal sum, Organization organization)
            {
                return CreateDiscountInfo(sum, sum.MoneyToString(organization.Currency, organization.DecimalPartLength, organization.MinimumDenomination));
            }
        }
    }
}
