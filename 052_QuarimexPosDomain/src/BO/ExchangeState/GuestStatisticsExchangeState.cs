/*
 * Import-only exchange progress for guest statistics; it adds no members.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class GuestStatisticsExchangeState : ExchangeState
    {
        public GuestStatisticsExchangeState()
		{
		}
	}
}
