/*
 * Coupon condition settings. The defaults, ExactSet with an empty series set, match no coupon.
 */
using System;
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Conditions
{
  public sealed class CouponConditionSettings : IActionConditionSettings
  {
    public CouponPresenceType PresenceType { get; set; } = CouponPresenceType.ExactSet;

    public ISet< Guid > CouponSeriesIds { get; } = new HashSet< Guid >();
  }
}
