/*
 * Data contract linking a combo specification id to a map of order item ids.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
	
	[DataContract(Name = "availableCombo")]
	public class AvailableCombo
	{
		
		[DataMember(Name = "specificationId")]
		public Guid SpecificationId { get; set; }

		/// <summary>
		/// The values are nullable, so a key can map to no item.
		/// </summary>
		[DataMember(Name = "orderItemIds")]
		public Dictionary<Guid, Guid?> OrderItemIds { get; set; }
	}
}
