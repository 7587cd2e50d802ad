/*
 * Holds an overdraft mode and an optional sum, and prints them as "Mode/Sum".
 */
using System.Globalization;
using LoyaltyProgramEngine.Exceptions;
using LoyaltyProgramEngine.Properties;

namespace LoyaltyProgramEngine.Actions.Payment
{
	public class OverdraftSettings : IActionConditionSettings
	{
		public OverdraftMode Mode { get; set; }

		public decimal? Sum { get; set; }

		public OverdraftSettings()
		{
		}

		public OverdraftSettings(OverdraftMode mode, decimal? sum)
		{
			// A null sum counts as zero here, so EnabledWithLimit needs a positive sum. The
			// parameterless constructor skips this check.
			if (mode == OverdraftMode.EnabledWithLimit && sum.GetValueOrDefault() <= 0)
				throw new LoyaltyProgramEngineException("sum can't be <=0 if mode=OverdraftMode.EnabledWithLimit", Resources.OverdraftEnabledWithLimitSumCantBeEmpty);

			this.Mode = mode;
			this.Sum = sum;
		}

		public override string ToString()
		{
			return $"{Mode}/{(Sum.HasValue ? Sum.Value.ToString(CultureInfo.CurrentCulture) : "null")}";
		}
	}
}
