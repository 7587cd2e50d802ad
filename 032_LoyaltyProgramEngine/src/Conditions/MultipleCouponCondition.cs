/*
 * Coupon condition that may accept several coupons, by calling ProcessCondition with isMultiple
 * true.
 */
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Condition;

namespace LoyaltyProgramEngine.Conditions
{
  public class MultipleCouponCondition : BaseCouponCondition
  {
    protected IConditionCheckResult CheckCondition( IBaseOrderContext context )
    {
      return ProcessCondition( context , true );
    }
  }
}
