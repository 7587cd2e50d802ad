/*
 * Section an action condition binds to: order, periodic, overdraft or welcome bonus.
 */
namespace jalneLio.Domain.BO.MarketingCampaign
{
	public enum ActionConditionBindingSection
	{
		Order = 0,

		Periodic = 1,

		Overdraft = 2,

		WelcomeBonus = 3
	}
}
