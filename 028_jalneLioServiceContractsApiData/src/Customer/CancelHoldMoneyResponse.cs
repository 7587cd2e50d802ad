/*
 * Empty response body for cancelling a hold; it has no data members.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer
{
	[DataContract]
	public class CancelHoldMoneyResponse
	{
		public CancelHoldMoneyResponse() { }
	}
}
