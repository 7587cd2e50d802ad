/*
 * Matches order items against a wildcard mask applied to one product field chosen by MaskType: the
 * code for Article, the name for Name and the category for Category, all compared without regard
 * to case. MatchProductItem also writes the mask's UnitsPrice onto a matched item.
 */
using System;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Helpers;

namespace LoyaltyProgramEngine
{
	public class WildcardItem : IWildcardMatcher
	{
		protected WildcardItem() { }

		public WildcardItem(MaskType maskType) : this()
		{
			MaskType = maskType;
			MaskValue = string.Empty;
		}

		/// <summary>
		/// A mask given without a type is treated as an article-code mask.
		/// </summary>
		public WildcardItem(string maskValue) : this()
		{
			MaskType = MaskType.Article;
			MaskValue = maskValue;
		}

		public WildcardItem(MaskType maskType, string maskValue) : this()
		{
			MaskType = maskType;
			MaskValue = maskValue;
		}

		public string MaskValue { get; set; }
		public MaskType MaskType { get; set; }

		public int? UnitsPrice { get; set; }

		/// <summary>
		/// Reuses this instance as a fresh article mask, clears UnitsPrice and returns the instance
		/// for chaining.
		/// </summary>
		public WildcardItem Reset(string newMaskValue)
		{
			MaskType = MaskType.Article;
			MaskValue = newMaskValue;
			UnitsPrice = null;
			return this;
		}

		public virtual bool Match(OrderItem item)
		{
			switch (MaskType)
			{
				case MaskType.Article:
					return WildcardHelper.WildcardsMatch(item.ProductCode, MaskValue, isCaseSensitive: false);
				case MaskType.Name:
					return WildcardHelper.WildcardsMatch(item.ProductName, MaskValue, isCaseSensitive: false);
				case MaskType.Category:
					return WildcardHelper.WildcardsMatch(item.ProductCategory, MaskValue, isCaseSensitive: false);
			}

			// Reached for any MaskType value not handled above.
			throw new ArgumentOutOfRangeException("MaskType");
		}

		public virtual bool Match(LoyaltyOrderItem item)
		{
			return Match(item.SourceItem);
		}

		public virtual bool MatchProductItem(LoyaltyOrderItem item)
		{
			bool result = Match(item.SourceItem);

			if (result)
			{
				// When UnitsPrice is unset, a matched item gets 1; when UnitsPrice is 3, it gets
				// 3.
				item.UnitsPrice = UnitsPrice ?? 1;
			}

			return result;
		}

		public override string ToString()
		{
			return $"Type={MaskType:G}/Value={MaskValue}";
		}
	}
}
