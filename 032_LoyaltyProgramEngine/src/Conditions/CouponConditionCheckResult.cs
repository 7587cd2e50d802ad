/*
 * Result of a coupon check that carries the accepted coupons; satisfaction and activation count
 * are derived from that collection.
 */
using LoyaltyProgramEngine.Context;
using jalneLio.Common;
using Brarovo.Framework.Common;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LoyaltyProgramEngine.Conditions
{
  public class CouponConditionCheckResult : IConditionCheckResult, IAppendableToStringBuilder
  {
    public CouponConditionCheckResult( ICollection< Coupon > coupons = null )
    {
      AcceptedCoupons = coupons;
      // Excluded from multiplier handling when there is no collection or exactly one coupon.
      IgnoreForMultiplier = coupons == null || coupons.Count == 1;
    }

    public ICollection< Coupon > AcceptedCoupons { get; }
    public bool IsSatisfied => AcceptedCoupons.IsNullOrEmpty() == false;
    /// <summary>
    /// One activation per accepted coupon, so three coupons give 3; null when there is no
    /// collection.
    /// </summary>
    public int? ActivationsCount => AcceptedCoupons?.Count;
    public string LogFailReason { get; internal set; }
    public bool IgnoreForMultiplier { get; }

    public override string ToString()
    {
      return AppendToStringBuilder( new StringBuilder() ).ToString();
    }

    public StringBuilder AppendToStringBuilder( StringBuilder sb )
    {
      // The text lists the series ids and then the numbers, for example "Satisfied: 2 for
      // coupon(s):[series: a,b, number: 1,2]".
      return IsSatisfied
        ? sb.Append( "Satisfied: ", ActivationsCount?.ToString() )
            .Append( " for coupon(s):[series: " )
            .Join( ",", AcceptedCoupons.Select( c => c.SeriesId ) )
            .Append( ", number: " )
            .Join( ",", AcceptedCoupons.Select( c => c.Number ) )
            .Append("]")
        : sb.Append( "NOT satisfied (", LogFailReason, ")" );
    }
  }
}
