/*
 * Coupon condition that accepts at most one coupon, by calling ProcessCondition with isMultiple
 * false.
 */
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Condition;

namespace LoyaltyProgramEngine.Conditions
{
  public class CouponCondition : BaseCouponCondition
  {
    protected IConditionCheckResult CheckCondition( IBaseOrderContext context )
    {
      return ProcessCondition( context , false );
    }
  }
}
