using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.OrderUnit
{
    /// <summary>
    /// Группа коллекций одинаковых продуктов с разными модификаторами
    /// </summary>
    public class CompoundOrderUnit : IOrderUnit
    {
        /// <summary>
        /// Builds one unit from the components sharing a ParentId, plus the modifiers attached to
        /// any of those components.
        /// </summary>
        public CompoundOrderUnit(
            ICollection<OrderItem> orderItems,
            ICollection<OrderItem> modifiers)
        {
            if (!orderItems.Any())
            {
                throw new ArgumentException("orderItems cannot be empty collection", "orderItems");
            }

            // Id comes from ParentId, so every component must have one before the first item is
            // read.
            if(orderItems.Any(x => !x.ParentId.HasValue))
            {
                throw new ArgumentException("ALl orderItems must have not-null ParentId", "orderItems");
            }

            var parentId = orderItems.First().ParentId;
            if(!parentId.HasValue)
                throw new ArgumentNullException("ParentId");
            Id = parentId.Value;

            // Every component must belong to the same parent, because the unit is identified by
            // that one parent Id.
            if(orderItems.Any(x => x.ParentId != Id))
            {
                throw new ArgumentException("All order items must have the same parentId", "orderItems");
            }

            if(orderItems.Any(x => x.IsModifier))
            {
                throw new ArgumentException("All orderItems must have IsModifier set to false.", "orderItems");
            }

            if(modifiers.Any(x => !x.IsModifier))
            {
                throw new ArgumentException("All modifiers must have IsModifier set to true.", "modifiers");
            }

            // A modifier whose ParentId matches none of the components is rejected rather than
            // silently dropped.
            if(modifiers.Any(modifier => orderItems.All(item => item.Id != modifier.ParentId)))
            {
                throw new ArgumentException("Each modifier must reference one of order items", "modifiers");
            }

            // Copies into new lists so later changes to the caller's collections do not alter this
            // unit.
            OrderItems = new List<OrderItem>(orderItems);

            Modifiers = new List<OrderItem>(modifiers);

            // Price of one unit: total discounted sum over total amount. For example, parts of 300
            // and 100 with amount 1 each give 400 / 2 = 200.
            OriginalSum = orderItems.Sum(x => x.SumAfterDiscount)/orderItems.Sum(x => x.Amount);
        }

        /// <summary>
        /// Продукты.
        /// Продукты одинаковые.
        /// </summary>
        private List<OrderItem> OrderItems { get; }

        /// <summary>
        /// Модификаторы продуктов. Модификаторы разных типов?
        /// Пример: к продукту с id = 01234567-8901-2345-6789-ABCDEF012345
        ///		может существовать несколько модификаторов с родительским id-шником равным 01234567-8901-2345-6789-ABCDEF012345 с разными
        ///		модификаторами.
        /// То есть id = 01234567-8901-2345-6789-ABCDEF012345 - имеет N mi_id's, формируя из себя N разных(!!!) продуктов. 
        /// </summary>
        private List<OrderItem> Modifiers { get; }



        public Guid Id { get; }

        public decimal OriginalSum { get; }

        /// <summary>
        /// Проверяет, удовлетворяет ли каждый OrderItem заданной группе.
        /// </summary>
        /// <param name="group">Группа комбо-акции.</param>
        /// <returns>Удовлетворяет ли каждый OrderItem заданной группе.</returns>
        public bool IsSatisfies(IComboGroup group)
        {
            // Every component must match some product of the group. Different components may match
            // different products.
            return OrderItems.All(item => group.Products.Any(product => product.IsSatisfies(item, Modifiers)));
        }

        public bool IsSatisfies(IComboProduct product, string comboSize)
        {
            // Every component must match this same product and size.
            return OrderItems.All(item => product.IsSatisfies(item, Modifiers, comboSize));
        }
		
		/// <summary>
		/// Создаёт список всех OrderItems и Modifiers для калькулятора IDiscountCalculator.
		/// </summary>
		/// <returns>Все OrderItems и Modifiers в едином списке.</returns>
		public List<OrderItem> GetItemsForCalculator()
		{
			var rv = new List<OrderItem>();
			
			// Each component copy gets amount 1/N, so together the N parts count as one unit. For
			// example, 4 parts get 0.25 each. With 3 parts, 1m/3 is a rounded decimal.
			// SumAfterDiscount is scaled to that amount.
			var orderItems = OrderItems.Select(orderItem => CopyOrderItem(orderItem, 1m / OrderItems.Count()));
			rv.AddRange(orderItems);
			
			// Modifiers are added as they are, not copied, so they keep their original amounts.
			rv.AddRange(Modifiers);
			
			return rv;
		}
		
		private static OrderItem CopyOrderItem(OrderItem orderItem, decimal amount)
		{
			return new OrderItem(
				orderItem.Type,
				orderItem.Id,
				orderItem.ParentId,
				orderItem.ComboInformation,
				orderItem.ProductCode,
				orderItem.ProductName,
				orderItem.ProductCategory,
				orderItem.Size,
				amount,
				orderItem.SumAfterDiscount / orderItem.Amount * amount,
				orderItem.Comment,
				orderItem.PrintTime,
				orderItem.SumForPayment,
				orderItem.SumPaidByBonuses,
				orderItem.SumPaidByMoneyWallet,
				orderItem.IsSplitBill);
		}
	}
}
