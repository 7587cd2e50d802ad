/*
 * Two-way import and export progress for POS client info; it adds no members.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
	public class PosClientInfoExchangeState : TwoWayExchangeState
    {
        public PosClientInfoExchangeState()
		{
		}
	}
}
