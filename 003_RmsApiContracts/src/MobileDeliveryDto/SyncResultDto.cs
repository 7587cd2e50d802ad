/*
 * Mutable sync result with full orders, partial order updates and optional error text; the lists
 * stay null until assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDeliveryDto
{
	[DataContract]
	public class SyncResultDto
	{
		[DataMember(Name = "fullDescOrders")]
		public List<DeliveryOrderDto> FullDescOrders { get; set; }

		[DataMember(Name = "partiallyDescOrders")]
		public List<UpdateDeliveryOrderDto> PartiallyDescOrders { get; set; }

		[DataMember(Name = "error", IsRequired = false)]
		public string Error { get; set; }
	}
}
