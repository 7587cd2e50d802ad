/*
 * Progress record for importing guest counters; adds nothing to ExchangeState.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class GuestCountersExchangeState : ExchangeState
    {
    }
}
