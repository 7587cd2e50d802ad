/*
 * Progress record for importing coupon series; adds nothing to ExchangeState.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class CouponSeriesExchangeState : ExchangeState
    {
    }
}
