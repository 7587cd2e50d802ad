/*
 * Top-level loyalty result: one entry per program plus an optional trace string, under the
 * contract name loyaltyResult.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
	[DataContract(Name = "loyaltyResult")]
	public sealed class LoyaltyResult
	{
		[DataMember(Name = "programResults")]
		public LoyaltyProgramResult[] ProgramResults { get; set; }

		[DataMember(Name = "loyaltyTrace", IsRequired = false)]
		public string LoyaltyTrace { get; set; }
	}
}
