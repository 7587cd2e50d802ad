/*
 * Base class that ties delivery conditions to their mask and type settings.
 */
namespace LoyaltyProgramEngine.Conditions
{
  public abstract class BaseDeliveryCondition : BaseCondition< DeliveryConditionSettings >
  {
    
  }
}
