/*
 * Base class that ties birthday conditions to their day-window settings.
 */
namespace LoyaltyProgramEngine.Conditions
{
  public abstract class BaseBirthdayCondition : BaseCondition<BirthdayConditionSettings>
  {
    
  }
}
