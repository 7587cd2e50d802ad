/*
 * Import-only exchange progress for guest loyalty counters; it adds no members.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class GuestLoyaltyCounterExchangeState : ExchangeState
    {
        public GuestLoyaltyCounterExchangeState()
        {
        }
    }
}
