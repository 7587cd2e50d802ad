/*
 * Progress record for importing guest referrers; adds nothing to ExchangeState.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class GuestReferrersExchangeState : ExchangeState
    {
    }
}
