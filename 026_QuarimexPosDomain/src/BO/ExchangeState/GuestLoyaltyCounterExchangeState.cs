/*
 * Progress record for importing guest loyalty counters; adds nothing to ExchangeState.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class GuestLoyaltyCounterExchangeState : ExchangeState
    {
    }
}
