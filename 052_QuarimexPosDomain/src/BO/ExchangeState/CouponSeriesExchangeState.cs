/*
 * Import-only exchange progress for coupon series; it adds no members.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
	public class CouponSeriesExchangeState : ExchangeState
	{
		public CouponSeriesExchangeState()
		{
		}
	}
}
