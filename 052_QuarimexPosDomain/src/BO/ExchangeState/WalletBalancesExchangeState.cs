/*
 * Two-way import and export progress for wallet balances; it adds no members.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class WalletBalancesExchangeState : TwoWayExchangeState
	{
		public WalletBalancesExchangeState()
		{
		}
	}
}
