/*
 * One product line of a discount: name, code, discount sum and amount. Each is required on the
 * wire and read-only to other code after construction.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Discounts
{
	[DataContract]
	public sealed class DiscountDetails
	{
		[DataMember(Name = "productName", IsRequired = true)]
		public string ProductName { get; private set; }

		[DataMember(Name = "productCode", IsRequired = true)]
		public string ProductCode { get; private set; }

		[DataMember(Name = "discountSum", IsRequired = true)]
		public decimal DiscountSum { get; private set; }

		[DataMember(Name = "amount", IsRequired = true)]
		public decimal Amount { get; private set; }

		/// <summary>
		/// The public parameterless constructor leaves both strings null and both numbers zero, and
		/// outside code cannot set them afterwards.
		/// </summary>
		public DiscountDetails() { }

		public DiscountDetails(string productName, string productCode, decimal discountSum, decimal amount)
		{
			ProductCode = productCode;
			ProductName = productName;
			DiscountSum = discountSum;
			Amount = amount;
		}
	}
}
