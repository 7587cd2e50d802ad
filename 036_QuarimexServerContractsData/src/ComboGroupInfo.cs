/*
 * Data contract pairing a combo group id with the order items chosen for that group.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
	[DataContract(Name = "comboGroupInfo")]
	public sealed class ComboGroupInfo
	{
		[DataMember(Name = "comboGroupId")]
		public Guid ComboGroupId { get; set; }

		[DataMember(Name = "orderItemWithModifiers")]
		public OrderItem[] OrderItemWithModifiers { get; set; }
	}
}
