/*
 * Progress record for importing settings; adds nothing to ExchangeState.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class SettingsExchangeState : ExchangeState
    {
    }
}
