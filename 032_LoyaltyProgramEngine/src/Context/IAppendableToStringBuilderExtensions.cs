/*
 * Appends an optional item to a StringBuilder; null data leaves the builder unchanged and returns
 * it, so calls can chain.
 */
using System.Text;

namespace LoyaltyProgramEngine.Context
{
	public static class IAppendableToStringBuilderExtensions
	{
		public static StringBuilder AppendToStringBuilder(this StringBuilder sb, IAppendableToStringBuilder data)
		{
			return data != null
				? data.AppendToStringBuilder(sb)
				: sb;
		}
	}
}
