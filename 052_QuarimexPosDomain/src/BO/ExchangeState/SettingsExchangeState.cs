/*
 * Import-only exchange progress for settings; it adds no members.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class SettingsExchangeState : ExchangeState
    {
        public SettingsExchangeState()
		{
		}
    }
}
