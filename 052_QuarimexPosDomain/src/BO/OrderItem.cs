namespace Quarimex.Pos.Domain.BO
{
    using System;

    using jalneLio.Common.Enums;

    /// <summary>
    /// Represents an item in order on POS.
    /// </summary>
    public class OrderItem
    {
        /// <summary>
        /// Represents an item type inside <see cref="OrderItem"/>.
        /// </summary>
        public enum OrderItemType
        {
            /// <summary>
            /// Item contains a product.
            /// </summary>
            ProductItem,
            
            /// <summary>
            /// Item contains a compound component.
            /// </summary>
            CompoundComponent,
            
            /// <summary>
            /// Item contains a modifier.
            /// </summary>
            Modifier,

            /// <summary>
            /// Item contains a global modifier.
            /// </summary>
            CommonModifier
        }

        /// <summary>
        /// Gets or sets the id of the item.
        /// </summary>
        public virtual Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the id of the parent order item.
        /// Parent item may be an order item containing a product,
        /// an order item containing a modifier or an order item
        /// containing a compound component.
        /// </summary>
        public virtual Guid ParentId { get; set; }

        /// <summary>
        /// Gets or sets the code of the product if the item contains a product or it is a compound component.
        /// Use <see cref="ProductName"/> or <see cref="ProductId"/> if you need readable value.
        /// </summary>
        public virtual string ProductCode { get; set; }

        /// <summary>
        /// Gets or sets the name of the product if the item contains a product or it is a compound component.
        /// </summary>
        public virtual string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the amount of product or modifier that user ordered. 
        /// </summary>
        /// <remarks>
        /// For products the value is the count.
        /// For weighed parent modifier amount value is the weight of the parent product.
        /// For modifiers value is the amount specified in the parent product.
        /// If modifier items are used (not <see cref="ModifierScheme"/>), value is the count of a modifier.
        /// For compound components value is the amount specified in compound.
        /// </remarks>
        public virtual decimal Amount { get; set; }

        /// <summary>
        /// Gets or sets the sum of the item.
        /// </summary>
        /// <remarks>
        /// For products the value is the product count * product price without discounts.
        /// For weighed parent modifier the value is Item.Amount * Price * product count.
        /// For modifiers value depends on the type. For Simple modifier the value is 0,
        /// for free modifier the value is 0. For Paid modifier the value is (Item.Amount * modifier price).
        /// 
        /// For grouped or multiple modifier the value is sum of all child modifier sums.
        /// For compound components the value is (Item.Amount * Component.PricePerAmount).
        /// 
        /// Not used for <see cref="OrderItem.OrderItemType.Modifier"/>, value of internal modifiers is included into
        /// compound components sum.
        /// </remarks>
        public virtual decimal Sum { get; set; }

        /// <summary>
        /// Gets or sets the sum of the item after one-by-one product-discount and cart-discounts.
        /// Discounts can be calculated in one-by-one and aggregated ways.
        /// </summary>
        public virtual decimal SumAfterDiscount { get; set; }

        /// <summary>
        /// Gets or sets the after application of all product-discounts and cart-discounts 
        /// and enfolding the disposable and presents.
        /// </summary>
        public virtual decimal SumAfterAllDiscounts { get; set; }

        /// <summary>
        /// Gets or sets the sum of this item that has been withdrawn from the user's money wallets.
        /// </summary>
        public virtual decimal SumPaidByBonuses { get; set; }

        /// <summary>
        /// Gets or sets the sum of this item that has been withdrawn from the user's money wallets.
        /// </summary>
        public virtual decimal SumPaidByMoneyWallet { get; set; }

        /// <summary>
        /// Gets or sets the array of ids of marketing campaigns that may zero <see cref="SumAfterAllDiscounts"/>.
        /// </summary>
        public virtual Guid[] ActionsThatZeroedSumAfterAllDiscounts { get; set; }

        /// <summary>
        /// Gets or sets any specific comment on order item from waiter.
        /// </summary>
        public virtual string Comment { get; set; }

        /// <summary>
        /// Gets or sets the date when item has been last printed.
        /// Will be <see langword="null" /> if the item has never been printed.
        /// </summary>
        public virtual DateTimeOffset? PrintTime { get; set; }

        /// <summary>
        /// Gets the category name of the product that was ordered.
        /// </summary>
        public virtual string ProductCategory { get; set; }

        /// <summary>
        /// Gets the size code of the ordered product.
        /// </summary>
        public virtual string Size { get; set; }

        /// <summary>
        /// Gets the type of the item.
        /// </summary>
        public virtual OrderItemType ItemType { get; set; }

        /// <summary>
        /// Gets or sets the id of a combo that contains the current order item.
        /// Is not null if order item has been added within a combo. Is null if it is a part of combo (combo source item).
        /// </summary>
        public virtual Guid? ComboId { get; set; }

        /// <summary>
        /// Gets or sets the id of a combo that is a source for the current order item. Is null if it is no combo source.
        /// Is not null if the item is a part of combo (combo source item).
        /// <para />
        /// ComboId and ComboSourceId are a part of n:n relationship. Will be the same for all elements of d complex.
        /// </summary>
        public virtual Guid? ComboSourceId { get; set; }

        /// <summary>
        /// Gets or sets the id of group within a complex that contains the current order item.
        /// Filled only for items that are a part of combo and, thus, have a combo source item.
        /// </summary>
        public virtual Guid? ComboGroupId { get; set; }

        /// <summary>
        /// Gets or sets the size code of a combo that contains the ordered product.
        /// </summary>
        public virtual string ComboSize { get; set; }

        /// <summary>
        /// Shows whether item was added from one cart to another in split bill.
        /// </summary>
        public virtual bool IsSplitBill { get; set; }

        /// <summary>
        /// Creates a copy of the instance.
        /// </summary>
        /// <returns>Copy of the instance.</returns>
        public virtual object Clone()
        {
            // MemberwiseClone makes a shallow copy. The ActionsThatZeroedSumAfterAllDiscounts
            // array is shared between the original and the copy, so change it on one only after
            // giving that one a new array.
            return this.MemberwiseClone();
        }
    }
}
