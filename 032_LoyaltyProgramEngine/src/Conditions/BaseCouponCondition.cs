/*
 * Shared check for coupon conditions. Subclasses call ProcessCondition with isMultiple to choose
 * whether one coupon or all matching coupons may be accepted. The result is either a
 * CouponConditionCheckResult listing the accepted coupons, or a not-satisfied ConditionCheckResult
 * with a reason that lists the configured series and the coupons present.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Condition;
using Brarovo.Framework.Common;
using System.Linq;

namespace LoyaltyProgramEngine.Conditions
{
  public abstract class BaseCouponCondition : BaseCondition<CouponConditionSettings>
  {
    protected IConditionCheckResult ProcessCondition( IBaseOrderContext context , bool isMultiple )
    {
      // An empty coupon set fails before the settings are read, for both presence types.
      if( context.Coupons.Count == 0 ) return ConditionCheckResult.NotSatisfied.NoCoupons;
      var currentSettings = settings.CurrentSettings;
      switch( currentSettings.PresenceType )
      {
        case CouponPresenceType.ExactSet:
          return CheckCoupons( context.Coupons , currentSettings , isMultiple );
        case CouponPresenceType.Any:
          // Any accepts coupons whatever their series: all of them when isMultiple is set,
          // otherwise only the first one the set enumerates.
          var acceptedCoupons = isMultiple ? ( ICollection< Coupon > )context.Coupons : new[] { context.Coupons.First() };
          return new CouponConditionCheckResult( acceptedCoupons );
        default:
          throw new ArgumentOutOfRangeException( "not supported presenceType" + currentSettings.PresenceType );
      }
    }

    private static IConditionCheckResult CheckCoupons( ISet< Coupon > availableCoupons , CouponConditionSettings currentSettings , bool isMultiple )
    {
      if( isMultiple )
      {
        var coupons = availableCoupons.Where( coupon => currentSettings.CouponSeriesIds.Contains( coupon.SeriesId ) ).ToArray();
        if( coupons.Length > 0 )
          return new CouponConditionCheckResult( coupons );
      }
      else
      {
        // Only the first enumerated coupon is examined. With coupons from series X and then Y, and
        // settings {Y}, the result is null and the check fails.
        var singleRequestedCoupon = availableCoupons
          .Take( 1 )
          .SingleOrDefault( coupon => currentSettings.CouponSeriesIds.Contains( coupon.SeriesId ) );
        if( singleRequestedCoupon != null )
          return new CouponConditionCheckResult( new List< Coupon >( 1 ) { singleRequestedCoupon } );
      }
      var failReason = "Coupon from series {0} is not present in context or is already activated. Coupons there : {1}.";
      // Adds a note when several coupons are present for a single-coupon condition.
      if( !isMultiple && availableCoupons.Count > 1 )
        failReason += " Trying to use more than one coupon in single coupon condition.";
      return ConditionCheckResult.GetNotSatisfied( failReason
        , currentSettings.CouponSeriesIds.AsString() , availableCoupons.Select( c => $"number={c.Number}/seriesId={c.SeriesId}" ).AsString() );
    }
  }
}
