/*
 * Response contract with no members; an instance serializes as an empty object.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
	[DataContract]
	public class WithdrawUserBalanceResponse
	{
	}
}
