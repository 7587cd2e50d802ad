/*
 * Data contract for one order line: product code and name, amount, sums before and after discount,
 * and an optional comment, fixed price, print time and category.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data
{
	[DataContract(Name = "JalneLioOrderItem", Namespace = "Brarovo.Card.Presentation.DTO")]
	public  class JalneLioOrderItem
	{
        [DataMember(IsRequired = false)]
        public Guid Id { get; set; }

        /// <summary>
        /// ProductCode, ProductName, Amount, Sum and SumAfterDiscount are required on the wire,
        /// while Id is optional and stays Guid.Empty when absent.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string ProductCode { get; set; }

        [DataMember(IsRequired = true)]
        public string ProductName { get; set; }

        [DataMember(IsRequired = true)]
        public decimal Amount { get; set; }

        [DataMember(IsRequired = true)]
        public decimal Sum { get; set; }

        [DataMember(IsRequired = true)]
        public decimal SumAfterDiscount { get; set; }

        /// <summary>
        /// Nullable, so a missing SumAfterAllDiscounts stays null instead of becoming zero, unlike
        /// SumAfterDiscount.
        /// </summary>
        [DataMember(IsRequired = false)]
        public decimal? SumAfterAllDiscounts { get; set; }

        [DataMember(IsRequired = false)]
        public string Comment { get; set; }

        [DataMember(IsRequired = false)]
        public decimal FixedPrice { get; set; }

        [DataMember(IsRequired = false)]
        public DateTimeOffset? PrintTime { get; set; }

        [DataMember(IsRequired = false)]
        public string ProductCategory { get; set; }
    }
}
