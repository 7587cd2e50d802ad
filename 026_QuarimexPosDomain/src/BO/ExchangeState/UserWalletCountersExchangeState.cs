/*
 * Progress record for importing user wallet counters; adds nothing to ExchangeState.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class UserWalletCountersExchangeState : ExchangeState
    {
    }
}
