/*
 * Progress record for importing guest statistics; adds nothing to ExchangeState.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class GuestStatisticsExchangeState : ExchangeState
    {
    }
}
