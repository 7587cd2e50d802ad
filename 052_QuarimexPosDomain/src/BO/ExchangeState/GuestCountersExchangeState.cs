/*
 * Import-only exchange progress for guest counters; it adds no members.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class GuestCountersExchangeState : ExchangeState
	{
		public GuestCountersExchangeState()
		{
		}
	}
}
