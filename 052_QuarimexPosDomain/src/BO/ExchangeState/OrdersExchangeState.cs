/*
 * Two-way import and export progress for orders; it adds no members.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
	public class OrdersExchangeState : TwoWayExchangeState
    {
        public OrdersExchangeState()
		{
		}
	}
}
