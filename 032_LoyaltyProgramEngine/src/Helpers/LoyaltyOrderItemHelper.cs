using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Helpers
{
    internal class LoyaltyOrderItemHelper
    {
        /// <summary>
        /// Метод получить обьекты позиций с наименьшей ценой
        /// </summary>
        /// <param name="multiplier">Сколько экземпляров вывести, начиная с наименьшей цены</param>
        /// <param name="items">Позиции заказа</param>
        /// <returns>Обьекты с наименьшей ценой</returns>
        public static IEnumerable<SpecialPriceOrderItem> GetCheapestProduct(int multiplier, IEnumerable<SpecialPriceOrderItem> items)
        {
            // Ordering is stable, so items with equal sums keep their input order. A multiplier of
            // zero or less returns nothing, and one above the count returns every item. Evaluation
            // is deferred until the result is enumerated.
            return items.OrderBy(i => i.Sum)
                        .Take(multiplier);

        }

        /// <summary>
        /// Метод получить обьекты позиций с самой высокой ценой
        /// </summary>
        /// <param name="multiplier">Сколько экземпляров вывести, начиная с самой высокой цены</param>
        /// <param name="items">Позиции заказа</param>
        /// <returns>Обьекты с самой высокой ценой</returns>
        public static IEnumerable<SpecialPriceOrderItem> GetMostExpensiveProduct(int multiplier, IEnumerable<SpecialPriceOrderItem> items)
        {
            // The same rules apply here, in descending order of Sum.
            return items.OrderByDescending(i => i.Sum)
                        .Take(multiplier);

        }
        
        /// <summary>
        /// Возвращает все модификаторы, которые следует вычитать из суммы позиции заказа
        /// </summary>
        /// <param name="forOrderItem">Позиция заказа, для которой необходимо получить все модификаторы</param>
        /// <param name="orderItems">Все позиции в заказе</param>
        /// <returns>Список найденных элементов</returns>
        public static IList<LoyaltyOrderItem> GetAllPayModifiersByOrderItem(LoyaltyOrderItem forOrderItem, IEnumerable<LoyaltyOrderItem> orderItems)
        {
            // Only direct children of the item are returned, not modifiers nested under modifiers.
            // The result is a new list, which is empty when nothing matches.
            return orderItems.Where(oi => oi.Type.In(OrderItem.OrderItemType.CommonModifier, OrderItem.OrderItemType.Modifier)
                                   && oi.ParentId == forOrderItem.Id)
                             .ToList();
        }
    }
}
