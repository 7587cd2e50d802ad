/*
 * Two-way import and export progress for guest-to-POS links; it adds no members.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
	public class GuestToPosLinkExchangeState : TwoWayExchangeState
	{
		public GuestToPosLinkExchangeState()
		{
		}
	}
}
