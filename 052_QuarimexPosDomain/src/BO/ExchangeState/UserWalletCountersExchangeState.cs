/*
 * Import-only exchange progress for user wallet counters; it adds no members.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class UserWalletCountersExchangeState : ExchangeState
	{
		public UserWalletCountersExchangeState()
		{
		}
	}
}
