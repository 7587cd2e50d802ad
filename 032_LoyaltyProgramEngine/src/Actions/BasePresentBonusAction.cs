/*
 * Empty base that ties present-bonus actions to PresentBonusSettings through the generic
 * BaseAction type.
 */
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Properties;
using jalneLio.Common;

namespace LoyaltyProgramEngine.Actions
{
	public abstract class BasePresentBonusAction: BaseAction<PresentBonusSettings>
	{
	}
}
