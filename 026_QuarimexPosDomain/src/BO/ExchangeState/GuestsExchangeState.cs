/*
 * Progress record for guests, tracking both the imported and the exported revision.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class GuestsExchangeState : TwoWayExchangeState
    {
    }
}
