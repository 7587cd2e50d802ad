/*
 * Wraps a list of availability changed events; the constructor keeps the caller's own list, and
 * the private setter limits assignment to this class and the serializer.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
	[DataContract(Name = "postFrontMonitoringDataRequest")]
	public sealed class PostFrontMonitoringDataRequest
	{
        public PostFrontMonitoringDataRequest(List<PosAvailabilityChangedEvent> posAvailabilityChangedEvents)
		{
            PosAvailabilityChangedEvents = posAvailabilityChangedEvents;
		}

		[DataMember(Name = "posAvailabilityChangedEvents")]
		public List<PosAvailabilityChangedEvent> PosAvailabilityChangedEvents { get; private set; }
	}
}
