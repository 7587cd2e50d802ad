/*
 * One order as returned to the mobile client: totals before and after discount, its items, the
 * order number, the waiter, and open and close times passed through as strings.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
	[DataContract(Name = "getOrderResult")]
	public sealed class GetOrderResult
	{
		public GetOrderResult(decimal sum, decimal sumAfterDiscount, OrderItem[] items, int number, string waiterName, string openTime, string closeTime)
		{
			Sum = sum;
			SumAfterDiscount = sumAfterDiscount;
			Items = items;
			Number = number;
			WaiterName = waiterName;
			OpenTime = openTime;
			CloseTime = closeTime;
		}

		[DataMember(Name = "sum", IsRequired = true)]
		public decimal Sum { get; set; }

		[DataMember(Name = "sumAfterDiscount", IsRequired = true)]
		public decimal SumAfterDiscount { get; set; }

		[DataMember(Name = "items", IsRequired = true)]
		public OrderItem[] Items { get; set; }

		[DataMember(Name = "number", IsRequired = true)]
		public int Number { get; set; }

		/// <summary>
		/// EmitDefaultValue false drops this member from the output when it is null, so the client
		/// sees no waiterName key at all rather than a null value.
		/// </summary>
		[DataMember(Name = "waiterName", IsRequired = false, EmitDefaultValue = false)]
		public string WaiterName { get; set; }

		[DataMember(Name = "openTime", IsRequired = true)]
		public string OpenTime { get; set; }

		/// <summary>
		/// Same rule as WaiterName: a null close time is left out of the output entirely.
		/// </summary>
		[DataMember(Name = "closeTime", IsRequired = false, EmitDefaultValue = false)]
		public string CloseTime { get; set; }
	}
}
