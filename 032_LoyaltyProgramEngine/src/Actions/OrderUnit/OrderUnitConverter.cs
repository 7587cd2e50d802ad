/*
 * Turns a flat list of order lines into counted order units. Modifier lines are indexed by the
 * line they hang on; each product line becomes a simple unit, and component lines sharing a parent
 * become one compound unit carrying all their modifiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.OrderUnit
{
    public static class OrderUnitConverter
    {
        public static List<CountedOrderUnit> ConvertToOrderUnits(ICollection<OrderItem> orderItems)
        {
            var rv = new List<CountedOrderUnit>();
            // Keyed by ParentId, so the lookups below use a line's own Id.
            var modifiers = orderItems.Where(i => i.IsModifier).GroupBy(i => i.ParentId).ToDictionary(g => g.Key, g => g);

            foreach (var orderItem in orderItems.Where(x => !x.IsModifier && x.Type == OrderItem.OrderItemType.ProductItem))
            {
                // The cast truncates: an amount of 2.5 gives 2 units, and 0.5 gives 0, so the line
                // is skipped.
                var quantity = (int) orderItem.Amount;
                if(quantity < 1)
                    continue;

                IGrouping<Guid?, OrderItem> mods;
                modifiers.TryGetValue(orderItem.Id, out mods);

                var unitModifiers = mods?.ToList() ?? new List<OrderItem>();
                var simpleOrderUnit = new SimpleOrderUnit(orderItem, unitModifiers);
                rv.Add(new CountedOrderUnit(simpleOrderUnit, quantity));
            }

            foreach (var compound in orderItems
                .Where(x => !x.IsModifier && x.Type == OrderItem.OrderItemType.CompoundComponent)
                .GroupBy(x => x.ParentId))
            {
                // The summed component amounts are truncated: components of 0.5 and 0.5 give one
                // unit.
                var quantity = (int) compound.Sum(x => x.Amount);
                if (quantity < 1)
                {
                    continue;
                }

                var unitModifiers = new List<OrderItem>();
                foreach (var orderItem in compound)
                {
                    if (modifiers.ContainsKey(orderItem.Id))
                    {
                        unitModifiers.AddRange(modifiers[orderItem.Id]);
                    }
                }

                var compoundOrderUnit = new CompoundOrderUnit(compound.ToList(), unitModifiers);
                rv.Add(new CountedOrderUnit(compoundOrderUnit, quantity));
            }

            return rv;
        }
    }
}
