/*
 * Base for overdraft actions; its default settings use OverdraftMode.EnabledWithLimit and pass
 * null as the second value.
 */
using LoyaltyProgramEngine.Actions.Payment;

namespace LoyaltyProgramEngine.Actions
{
	public abstract class BaseOverdraftAction: BaseAction<OverdraftSettings>
	{
		internal static OverdraftSettings CreateDefaultOverdraftSettings()
			=> new OverdraftSettings(OverdraftMode.EnabledWithLimit, null);
	}
}
