/*
 * Outcome of a periodic action run, including company-lock and execution timeouts.
 */
namespace jalneLio.Domain.BO
{
	public enum PeriodicActionExecutionResult
	{
		Unknown,
		Success,
		Failure,
		GetCompanyLockTimeout,
		ExecutionTimeout
	}
}
