/*
 * Progress record for cards, tracking both the imported and the exported revision.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class CardsExchangeState : TwoWayExchangeState
    {
    }
}
