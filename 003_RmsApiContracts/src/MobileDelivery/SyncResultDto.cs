/*
 * Sync response holding full delivery orders, partial order updates and an optional error text,
 * all set once through the constructor or deserialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDelivery
{
	[DataContract]
	public class SyncResultDto
	{
		/// <summary>
		/// Stores both lists as given; neither the constructor nor the contract requires them, so
		/// null lists pass through.
		/// </summary>
		public SyncResultDto(string error, List<DeliveryOrderDto> fullDescOrders, List<UpdateDeliveryOrderDto> partiallyDescOrders)
		{
			Error = error;
			FullDescOrders = fullDescOrders;
			PartiallyDescOrders = partiallyDescOrders;
		}

		[DataMember(Name = "fullDescOrders")]
		public List<DeliveryOrderDto> FullDescOrders { get; private set; }

		[DataMember(Name = "partiallyDescOrders")]
		public List<UpdateDeliveryOrderDto> PartiallyDescOrders { get; private set; }

		[DataMember(Name = "error", IsRequired = false)]
		public string Error { get; private set; }
	}
}
