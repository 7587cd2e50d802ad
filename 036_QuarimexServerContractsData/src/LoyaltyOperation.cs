/*
 * One loyalty discount entry: an operation code, the target order item, the discount sum, an
 * optional amount and a comment, plus obsolete product code and name.
 */
using System;
using System.Runtime.Serialization;


namespace Quarimex.Server.Contracts.Data
{
	
	[DataContract(Name = "loyaltyOperation")]
	public sealed class LoyaltyOperation
	{
		[DataMember(Name = "code")]
		public string Code { get; set; }

		[DataMember(Name = "orderItemId")]
		public Guid? OrderItemId { get; set; }
		
		/// <summary>
		/// Obsolete in favour of OrderItemId, but still serialized under productCode.
		/// </summary>
		[Obsolete("Теперь скидка выдается по OrderItemId")]
		[DataMember(Name = "productCode")]
		public string ProductCode { get; set; }

		[Obsolete("Теперь скидка выдается по OrderItemId")]
		[DataMember(Name = "productName")]
		public string ProductName { get; set; }

		[DataMember(Name = "discountSum")]
		public decimal DiscountSum { get; set; }

		/// <summary>
		/// Nullable, so an entry may carry no amount.
		/// </summary>
		[DataMember(Name = "amount")]
		public decimal? Amount { get; set; }

		[DataMember(Name = "comment")]
		public string Comment { get; set; }

		public override string ToString()
		{
			// The text shows the obsolete product fields and leaves out OrderItemId and Amount.
			return $"OperationCode:{Code} ProductCode:{ProductCode} ProductName:{ProductName} DiscountSum:{DiscountSum} Comment:{Comment}";
		}
	}
}
