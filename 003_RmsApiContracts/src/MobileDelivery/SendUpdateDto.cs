/*
 * Update payload with a courier GUID, known delivery ids, changed deliveries (wire name
 * changedDeliveries) and locations; with no constructor and private setters, it is filled only by
 * deserialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDelivery
{
	[DataContract]
	public class SendUpdateDto
	{
		[DataMember(Name = "courierId")]
		public Guid CourierId { get; private set; }

		/// <summary>
		/// An array, so duplicate ids are kept as sent.
		/// </summary>
		[DataMember(Name = "knownDeliveries")]
		public Guid[] KnownDeliveries { get; private set; }

		[DataMember(Name = "changedDeliveries", IsRequired = false)]
		public List<UpdateDeliveryOrderDto> Deliveries { get; private set; }

		[DataMember(Name = "locations", IsRequired = false)]
		public List<LocationDto> Locations { get; private set; }
	}
}
