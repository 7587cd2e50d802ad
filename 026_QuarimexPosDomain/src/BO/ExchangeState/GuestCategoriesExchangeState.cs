/*
 * Progress record for importing guest categories; adds nothing to ExchangeState.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class GuestCategoriesExchangeState : ExchangeState
    {
    }
}
