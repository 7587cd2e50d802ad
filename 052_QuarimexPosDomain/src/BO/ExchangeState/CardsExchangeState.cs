/*
 * Two-way import and export progress for cards; it adds no members.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class CardsExchangeState : TwoWayExchangeState
	{
		public CardsExchangeState()
		{
		}
	}
}
