/*
 * Import-only exchange progress for guest categories; it adds no members.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class GuestCategoriesExchangeState : ExchangeState
    {
		public GuestCategoriesExchangeState()
		{
		}
	}
}
