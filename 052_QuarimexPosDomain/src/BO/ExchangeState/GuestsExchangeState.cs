/*
 * Two-way import and export progress for guests; it adds no members.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class GuestsExchangeState : TwoWayExchangeState
    {
		public GuestsExchangeState()
		{
		}
	}
}
