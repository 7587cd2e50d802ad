/*
 * Update payload of known delivery ids, changed deliveries and location samples for one courier,
 * with its three collections checked for null when built through the constructor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDeliveryDto
{
	[DataContract]
	public class SendUpdateDto
	{
		public SendUpdateDto(Guid courierId, HashSet<Guid> knownDeliveries, List<UpdateDeliveryOrderDto> deliveries, List<LocationDto> locations)
		{
			CourierId = courierId;
			// Each collection goes through a throw expression, so passing null for any of the
			// three throws ArgumentNullException naming that parameter.
			KnownDeliveries = knownDeliveries ?? throw new ArgumentNullException(nameof(knownDeliveries));
			Deliveries = deliveries ?? throw new ArgumentNullException(nameof(deliveries));
			Locations = locations ?? throw new ArgumentNullException(nameof(locations));
		}

		[DataMember(Name = "courierId")]
		public Guid CourierId { get; private set; }

		/// <summary>
		/// A HashSet, so a delivery id passed twice is kept once.
		/// </summary>
		[DataMember(Name = "knownDeliveries")]
		public HashSet<Guid> KnownDeliveries { get; private set; }

		[DataMember(Name = "changedDeliveries", IsRequired = false)]
		public List<UpdateDeliveryOrderDto> Deliveries { get; private set; }

		[DataMember(Name = "locations", IsRequired = false)]
		public List<LocationDto> Locations { get; private set; }
	}
}
