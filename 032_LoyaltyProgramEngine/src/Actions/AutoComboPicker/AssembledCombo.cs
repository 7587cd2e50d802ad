using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Actions.OrderUnit;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Actions.AutoComboPicker
{
    public class AssembledCombo
    {
        /// <summary>
        /// Представляет комбо, собранное из доступных позиций в чеке с выбором варианта скидки, считаемого наиболее выгодным для гостя.
        /// Представляет позиции заказа, которые формируют комбо, как IOrderUnit. 
        /// <param name="combo">Конфигурация комбо, к которому собирается данное AssembledCombo.</param>
        /// <param name="groups">Блюда/категории, подходящие для соответствующей группы данного комбо.</param>
        /// Словарь: Keys - id группы комбо (IComboGroup) из <param name="combo"/>; Values - определенный для этой группы набор вариантов блюд из заказа (IOrderUnit).
        /// </summary>
        public AssembledCombo(IComboAction combo, List<AssembledGroup> groups, decimal minDenomination, int decimalPartLength, Guid? priceCategoryId)
        {
            ComboAction = combo;
            ComboSettings = combo.Settings;
            // ToDictionary throws if two groups share an id, so each combo group is filled only
            // once.
            Groups = groups.ToDictionary(x => x.Group.Id);
            PriceCalculator = ComboAction.GetPriceCalculator(minDenomination, decimalPartLength, ComboSettings);
            // Lazy, so the price calculation runs once and only when Discount or Size is first
            // read.
            discount = new Lazy<decimal>(GetDiscount);
            itemsCounted = new Lazy<Dictionary<IOrderUnit, int>>(GetItemsCounted);
            PriceCategoryId = priceCategoryId;
        }

        private readonly Lazy<Dictionary<IOrderUnit, int>> itemsCounted;

        /// <summary>
        /// The same IOrderUnit can fill more than one group; the count tells how many units of it
        /// this combo uses.
        /// </summary>
        private Dictionary<IOrderUnit, int> GetItemsCounted()
        {
            //Отслеживаем конкретное кол-во одинаковых блюд (под одним IOrderUnit),
            return Groups.Select(x => x.Value.Unit).GroupBy(x => x).ToDictionary(x => x.Key, x => x.Count());
        }

        private IComboAction ComboAction { get; }
        private IComboActionSettings ComboSettings { get; }
        private IComboPriceCalculator PriceCalculator { get; }

        public Guid ActionId => ComboAction.Id;

        public string ComboName => ComboSettings.Name;

        public IReadOnlyDictionary<Guid, AssembledGroup> Groups { get; }

        private readonly Lazy<decimal> discount;

        /// <summary>
        /// Считаем скидку и определяем максимально возможное кол-во бесплатных позиций (в случае с процентной скидкой неполный бесплатный список не интересует, 
        /// поскольку скидка представляет собой вычисленный из скидочной позиции процент, делённый между позициями).
        /// </summary>
        /// <returns></returns>
        private decimal GetDiscount()
        {
            // Total before the combo; the discount is this minus the combo price worked out below.
            var total = Groups.Sum(x => x.Value.Unit.OriginalSum);

            string[] sizeScale = ComboSettings.SizeScale?.Sizes;

            decimal after = default(decimal);

            // The sizes are tried in the order given, and the first one with a positive price wins
            // and becomes Size. If none gives a positive price, Size stays null and the last price
            // is used.
            if (!sizeScale.IsNullOrEmpty())
            {
                foreach (var iterSize in sizeScale)
                {
                    after = PriceCalculator
                    .CheckAndGetPrices(
                        Groups.ToDictionary(x => x.Key, x => x.Value.Unit.GetItemsForCalculator().ToArray()),
                        out var dummy,
                        true,
                        iterSize,
                        PriceCategoryId)
                    .Sum(x => x.Value);

                    if (after > 0)
                    {
                        Size = iterSize;
                        break;
                    }
                }
            }
            else
            {
                // Without a size scale, no size is passed to the calculator; the price category
                // still is.
                after = PriceCalculator
                    .CheckAndGetPrices(
                        Groups.ToDictionary(x => x.Key, x => x.Value.Unit.GetItemsForCalculator().ToArray()),
                        out var dummy,
                        true,
                        null,
                        PriceCategoryId)
                    .Sum(x => x.Value);
            }

            // For example, units worth 500 with a combo price of 420 give a discount of 80.
            var discount = total - after;

            return discount;
        }

        /// <summary>
        /// Reading this may set Size, so read Discount before reading Size.
        /// </summary>
        public decimal Discount => discount.Value;

        public Dictionary<IOrderUnit, int> ItemsCounted => itemsCounted.Value;

        public string Code => ComboSettings.Code;
        public string KitchenTag => ComboSettings.KitchenTag;
        public int SortOrder => ComboSettings.SortOrder;
        /// <summary>
        /// Символьное обозначение комбо, соответствующее наибольшей посчитанной скидке.
        /// </summary>
        public string Size { get; private set; }

        public Guid? PriceCategoryId { get; }
    }

    /// <summary>
    /// Представляет группу комбо, собранную из определенной позиции чека, категории позиций чека либо модификатора.
    /// </summary>
    public class AssembledGroup
    {
        public AssembledGroup(IComboGroup group, IOrderUnit unit)
        {
            Group = group;
            Unit = unit;
        }

        public IComboGroup Group { get; }
        public IOrderUnit Unit { get; }
    }
}
