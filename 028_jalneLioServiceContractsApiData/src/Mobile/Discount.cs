/*
 * Discount amount and name applied to one order item, which OrderItemId identifies; all three
 * members are required when read.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
    [DataContract(Name = "discount")]
	public sealed class Discount
    {
        /// <summary>
        /// Each argument maps one to one onto the property of the same name.
        /// </summary>
        public Discount(Guid orderItemId, decimal discountSum, string discountName)
        {
            OrderItemId = orderItemId;
            DiscountSum = discountSum;
            DiscountName = discountName;
        }

        [DataMember(Name = "orderItemId", IsRequired = true)]
        public Guid OrderItemId { get; set; }

        [DataMember(Name = "discountSum", IsRequired = true)]
        public decimal DiscountSum { get; set; }

        [DataMember(Name = "discountName", IsRequired = true)]
        public string DiscountName { get; set; }

		/// <summary>
		/// Leaves out DiscountName and prints only the item id and the sum.
		/// </summary>
		public override string ToString()
		{
			return String.Format("OrderItemId: {0}, DiscountSum: {1}", OrderItemId, DiscountSum);
		}
    }
}
