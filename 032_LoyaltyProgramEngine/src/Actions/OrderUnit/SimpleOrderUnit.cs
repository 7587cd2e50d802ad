using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.OrderUnit
{
    /// <summary>
    /// A unit of one product with its modifiers.
    /// </summary>
    public class SimpleOrderUnit : IOrderUnit
    {
        public SimpleOrderUnit(
            OrderItem orderItem,
            List<OrderItem> modifiers)
        {
            if (orderItem == null)
            {
                throw new ArgumentNullException("orderItem");
            }

            Id = orderItem.Id;
            if(orderItem.IsModifier)
            {
                throw new ArgumentException(string.Format("{0} must have {1} set to false", orderItem, "Id"));
            }

            // Checked before IsModifier so that every modifier is tied to this product's Id.
            if(modifiers.Any(x => x.ParentId != Id))
            {
                throw new ArgumentException("All modifiers must have main orderItem.Id as ParentId.", "modifiers");
            }

            if(modifiers.Any(x => !x.IsModifier))
            {
                throw new ArgumentException("All modifiers must have IsModifier set to true.", "modifiers");
            }

            OrderItem = orderItem;
            Modifiers = new List<OrderItem>(modifiers);

            // Price of one unit. For example, a sum of 300 for amount 2 gives 150. An amount
            // between 0 and 1 gives more than the sum.
            OriginalSum = orderItem.SumAfterDiscount / orderItem.Amount;
        }
        
        /// <summary>
		/// Продукт. Просто обёртка для продукта и его модификаторов.
		/// </summary>
        private OrderItem OrderItem { get; }

        /// <summary>
        /// Модификаторы продуктов. Модификаторы разных типов?
        /// Пример: к продукту с id = 01234567-8901-2345-6789-ABCDEF012345
        ///		может существовать несколько модификаторов с родительским id-шником равным 01234567-8901-2345-6789-ABCDEF012345 с разными
        ///		модификаторами.
        /// То есть id = 01234567-8901-2345-6789-ABCDEF012345 - имеет N mi_id's, формируя из себя N разных(!!!) продуктов. 
        /// </summary>
        private List<OrderItem> Modifiers { get; }

        
		/// <summary>
		/// Id модификаторов. Совпадает с Id продукта.
		/// </summary>
        public Guid Id { get; }

        public decimal OriginalSum { get; }

        public bool IsSatisfies(IComboGroup group)
        {
            // Matches if any product in the group accepts this item together with its modifiers.
            return group.Products.Any(x => x.IsSatisfies(OrderItem, Modifiers));
        }

        public bool IsSatisfies(IComboProduct product, string comboSize)
        {
            return product.IsSatisfies(OrderItem, Modifiers, comboSize);
        }
		
		/// <summary>
		/// Создаёт список всех OrderItems и Modifiers для калькулятора IDiscountCalculator.
		/// </summary>
		/// <returns>Все OrderItems и Modifiers в едином списке.</returns>
		public List<OrderItem> GetItemsForCalculator()
        {
            var rv = new List<OrderItem>();

			// The copy counts as a single unit with the SumAfterDiscount of one unit of the
			// line.
			var orderItem = CopyOrderItem(OrderItem);
			rv.Add(orderItem);
			
            rv.AddRange(Modifiers);

            return rv;
		}

        private static OrderItem CopyOrderItem(OrderItem orderItem)
        {
            // Always 1, so the calculator sees one unit whatever the original line's amount was.
            var amount = 1m;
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
                orderItem.SumAfterDiscount / orderItem.Amount,
                orderItem.Comment,
				orderItem.PrintTime,
                orderItem.SumForPayment,
                orderItem.SumPaidByBonuses,
                orderItem.SumPaidByMoneyWallet,
                orderItem.IsSplitBill);
        }
	}
}
