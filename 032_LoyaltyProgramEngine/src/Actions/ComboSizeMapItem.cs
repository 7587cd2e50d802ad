/*
 * One size-mapping row for a combo product: product size, combo size, price and an optional price
 * category.
 */
using System;

namespace LoyaltyProgramEngine.Actions
{
    public class ComboSizeMapItem
    {
        public string ProductSize { get; set; }

        public string ComboSize { get; set; }

        public decimal Price { get; set; }

        public Guid? PriceCategoryId { get; set; }
    }
}
