/*
 * Import-only exchange progress for coupons; it adds no members.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
	public class CouponsExchangeState : ExchangeState
	{
		public CouponsExchangeState()
		{
		}
	}
}
