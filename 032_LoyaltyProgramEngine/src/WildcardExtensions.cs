/*
 * Combines a wildcard matcher with an optional list of allowed sizes; an item passes only when the
 * matcher accepts it and its size is allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Framework.Common;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine
{
	public static class WildcardExtensions
	{
		public static bool MatchWithSizeIfNotEmpty(this IWildcardMatcher matcher, ICollection<string> sizesAllowed, OrderItem item)
		{
			return matcher.Match(item) && MatchSizes(sizesAllowed, item.Size);
		} 
		public static bool MatchWithSizeIfNotEmpty(this IWildcardMatcher matcher, ICollection<string> sizesAllowed, LoyaltyOrderItem item)
		{
			return matcher.Match(item) && MatchSizes(sizesAllowed, item.SourceItem.Size);
		}

		public static bool MatchProductItemWithSizeIfNotEmpty(this IWildcardMatcher matcher, ICollection<string> sizesAllowed, LoyaltyOrderItem item)
		{
			return matcher.Match(item) && MatchSizes(sizesAllowed, item.SourceItem.Size);
		}

		private static bool MatchSizes(ICollection<string> sizesAllowed, string itemSize)
		{
			// && binds tighter than ||, so a null or empty list allows every item; otherwise a
			// null item size fails, and the list {"M ", "L"} accepts "m" after trimming, ignoring
			// case.
			return 
				sizesAllowed.IsNullOrEmpty() 
				|| itemSize != null 
				&& sizesAllowed.Any(s => string.Equals(s.Trim(), itemSize.Trim(), StringComparison.OrdinalIgnoreCase));
		}

	}


}
