/*
 * Progress record for orders, tracking both the imported and the exported revision.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class OrdersExchangeState : TwoWayExchangeState
    {
    }
}
