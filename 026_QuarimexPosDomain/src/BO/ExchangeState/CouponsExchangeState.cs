/*
 * Progress record for importing coupons; adds nothing to ExchangeState.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class CouponsExchangeState : ExchangeState
    {
    }
}
