/*
 * Extends wildcard matching with an optional size for article masks; each Match overload requires
 * both the base mask match and the size check.
 */
using LoyaltyProgramEngine.Context;
using System;

namespace LoyaltyProgramEngine
{
	public class WildcardWithSizeItem : WildcardItem
	{
		protected WildcardWithSizeItem() : base() { }
		public WildcardWithSizeItem(MaskType maskType) : base(maskType) { }

		public WildcardWithSizeItem(string maskValue) : base(maskValue) { }

		public WildcardWithSizeItem(MaskType maskType, string maskValue) : base(maskType, maskValue) { }

		public string Size { get; set; }

		public override bool Match(OrderItem item)
		{
			// Unlike the size-list extensions, an item with no size still passes here.
			return base.Match(item) && MatchWithSize(item.Size, Size);
		}

		public override bool Match(LoyaltyOrderItem item)
		{
			return base.Match(item) && MatchWithSize(item.SourceItem.Size, Size);
		}

		/// <summary>
		/// Checks size first, then the base override, which sets UnitsPrice on the item.
		/// </summary>
		public override bool MatchProductItem(LoyaltyOrderItem item)
		{
			return MatchWithSize(item.SourceItem.Size, Size) && base.MatchProductItem(item);
		}

		private bool MatchWithSize(string orderSize, string marketingCampaignSize)
		{
			// Name and category masks ignore size entirely.
			if (MaskType != MaskType.Article)
			{
				return true;
			}

			// A blank size on either side passes; otherwise the sizes are trimmed and compared
			// without regard to case, so a campaign size of " L " matches an order size of "l" but
			// not "XL".
			return string.IsNullOrWhiteSpace(orderSize)
				|| string.IsNullOrWhiteSpace(marketingCampaignSize)
				|| string.Equals(marketingCampaignSize.Trim(), orderSize.Trim(), StringComparison.OrdinalIgnoreCase);
		}

		public override string ToString()
		{
			return $"Type={MaskType:G}/Value={MaskValue}/Size={Size}";
		}
	}
}
