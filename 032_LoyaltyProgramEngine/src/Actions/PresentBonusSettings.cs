/*
 * Present-bonus settings and the present items they list; an item matches by its code and,
 * optionally, by sizes. WithdrawalMultiplier must hold a value whenever WithdrawFromWalletOnUse is
 * true, because the action reads it directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using jalneLio.Common;

namespace LoyaltyProgramEngine.Actions
{
	public sealed class PresentBonusSettings : IActionConditionSettings
	{
		public bool IncludeModifiers;
		public string Caption;
		public List<PresentItem> Items;

		public bool WithdrawFromWalletOnUse;
		public int? WithdrawalMultiplier;
	}

	public sealed class PresentItem : IAppendableToStringBuilder
	{
		public PresentItem()
		{ }

		public PresentItem(string code, List<string> sizes)
		{
			Code = code;
			Sizes = sizes;
		}

		public string Code;
		public List<string> Sizes;

		[System.Obsolete]
		public string DisplayName = string.Empty;

		/// <summary>
		/// Also use <see cref="AppendToStringBuilder"/>!
		/// </summary>
		public override string ToString() => AppendToStringBuilder(new StringBuilder()).ToString();

		public StringBuilder AppendToStringBuilder(StringBuilder sb)
		{
			// Writes, for example, "Code: X, Sizes: S; M", or "not set" when the size list is null
			// or empty.
			sb.Append("Code: ", Code, ", Sizes: ");
			if (Sizes?.Count > 0)
			{
				sb.Join("; ", Sizes);
			}
			else
			{
				sb.Append("not set");
			}
			return sb;
		}
	}
}
