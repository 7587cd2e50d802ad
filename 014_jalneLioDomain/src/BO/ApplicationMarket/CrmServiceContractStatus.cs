/*
 * State of a CRM service contract; Unknown is zero and therefore the default.
 */
namespace jalneLio.Domain.BO.ApplicationMarket
{
	public enum CrmServiceContractStatus
	{
		Unknown = 0,

		InProgress = 1,

		ShallStop = 2,

		Pending = 3,

		ShallStart = 4
	}
}
