/*
 * Response wrapping an array of guest counters; the array is stored as given, null included.
 */
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
	[DataContract]
	public class GetCountersResponse
	{
		public GetCountersResponse(GuestCounter[] counters)
		{
			Counters = counters;
		}

		[DataMember(Name = "counters")]
		public GuestCounter[] Counters { get; private set; }
	}
}
