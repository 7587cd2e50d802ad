/*
 * Progress record for wallet balances, tracking both the imported and the exported revision.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class WalletBalancesExchangeState : TwoWayExchangeState
    {
    }
}
