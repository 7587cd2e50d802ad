/*
 * Progress record for importing card masks; adds nothing to ExchangeState.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class CardMasksExchangeState : ExchangeState
    {
    }
}
