/*
 * Import-only exchange progress for card masks; it adds no members.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class CardMasksExchangeState : ExchangeState
	{
		public CardMasksExchangeState()
		{
		}
	}
}
