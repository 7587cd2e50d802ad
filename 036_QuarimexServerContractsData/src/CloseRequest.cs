/*
 * Close request data holding the order, an optional delivery and a decimal sum for bonus.
 */
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Deliveries;

namespace Quarimex.Server.Contracts.Data
{
	[DataContract(Name = "closeRequest")]
	public sealed class CloseRequest
	{
		[DataMember(Name = "order")]
		public Order Order { get; set; }

		[DataMember(Name = "delivery", IsRequired = false)]
		public Delivery Delivery { get; set; }

		[DataMember(Name = "sumForBonus")]
		public decimal SumForBonus { get; set; }
	}
}
