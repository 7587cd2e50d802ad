/*
 * Progress record for POS client info, tracking both the imported and the exported revision.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class PosClientInfoExchangeState : TwoWayExchangeState
    {
    }
}
