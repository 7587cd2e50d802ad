/*
 * Progress record for guest-to-POS links, tracking both the imported and the exported revision.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class GuestToPosLinkExchangeState : TwoWayExchangeState
    {
    }
}
