/*
 * Gives access to a notification limiter, its out-of-limit state and message, and increments by
 * one or by a count, with an optional logger.
 */
using Loyalty.Common.Limits;
using jalneLio.Common.Logging;

namespace jalneLio.Service.Contracts
{
	public interface INotificationsLimitProvider
	{
		TotalAmountLimiter GetNotificationsLimiter();
		bool IsOutOfLimit { get; }
		bool TryIncrement(ILog logger = null);
		bool TryIncrement(int count, ILog logger = null);
		string LimitIsReachedMessage { get; }
	}
}
