/*
 * Base class for guest-category conditions, with a helper that formats category ids for messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Conditions
{
  public abstract class BaseGuestCategoryCondition : BaseCondition< GuestCategoryConditionSettings >
  {
    protected static string JoinConditionCategories( List< Guid > conditionCategories )
    {
      // A null or empty list prints a placeholder instead of an empty string.
      if( conditionCategories == null || !conditionCategories.Any() )
        return "<no categories>";

      return conditionCategories.AsString();
    }
  }
}
