/*
 * Usage state with implicit values 0, 1 and 2; Enabled is the default.
 */
namespace jalneLio.Domain.BO
{
	public enum MidaRexUsage
	{
		Enabled,
		Disabled,
		EnabledManually
	}
}
