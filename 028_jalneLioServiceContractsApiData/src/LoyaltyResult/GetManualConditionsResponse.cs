/*
 * Response listing manual conditions. The constructor throws ArgumentNullException for a null
 * array, so an empty array is how none is reported.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
	[DataContract]
	public class GetManualConditionsResponse
	{
		public GetManualConditionsResponse(ManualConditionInfo[] manualConditions)
		{
			ManualConditions = manualConditions ?? throw new ArgumentNullException(nameof(manualConditions));
		}

		[DataMember(Name = "manualConditions")]
		public ManualConditionInfo[] ManualConditions { get; private set; }
	}
}
