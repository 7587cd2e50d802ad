/*
 * Formats a decimal amount as text according to the loyalty program type. Money and discount
 * amounts use the given currency, bonus amounts use a bonus currency derived from it, and product
 * amounts use a resource format string. Each bonus currency is built once for every combination of
 * the main currency's full name, the localization flag and the custom name, and is kept in a
 * process-wide concurrent cache. Its fraction settings come from the main currency, and an
 * unsupported program type throws ArgumentOutOfRangeException.
 */
using jalneLio.Common.Enums;
using Brarovo.Framework.Common.Currency;
using System;
using System.Collections.Concurrent;

namespace LoyaltyProgramEngine.Helpers
{
	public static class ProgramTypeHelper
	{
		/// <summary>
		/// Entries are never removed. Because the key holds only the currency's full name, the
		/// first currency seen under that name fixes the fraction settings for the key.
		/// </summary>
		private static readonly ConcurrentDictionary<(string, bool, string), ICurrency> BonusCurrencyCache =
			new ConcurrentDictionary<(string, bool, string), ICurrency>();

		public static string MoneyToString(
			this decimal money,
			ProgramType programType,
			ICurrency currency,
			string customBonusName)
		{
			// Passes the custom name on with localization turned on; this overload exists so a
			// custom bonus name can be given without the flag.
			return MoneyToString(money, programType, currency, true, customBonusName);
		}

		public static string MoneyToString(
			this decimal money,
			ProgramType programType,
			ICurrency currency,
			bool useLocalizedBonusCurrency = true,
			string customBonusName = null)
		{
			switch (programType)
			{
				case ProgramType.Money:
					return CurrencyHelper.MoneyToString(money, currency);
				case ProgramType.Bonus:
					return CurrencyHelper.MoneyToString(money,
						GetBonusCurrency(currency, useLocalizedBonusCurrency, customBonusName));
				// Product amounts ignore the currency and are formatted as a count with the
				// resource pattern.
				case ProgramType.Product:
					return string.Format(
						Properties.Resources.AmountOfProducts,
						money);
				case ProgramType.Discount:
					return CurrencyHelper.MoneyToString(money, currency);
				default:
					throw new ArgumentOutOfRangeException(nameof(programType), programType,
						"Not supported programType " + programType);
			}
		}

		/// <summary>
		/// Works like the overload above, but passes an explicit decimal part length and minimum
		/// denomination to the currency formatter.
		/// </summary>
		public static string MoneyToString(
			this decimal money,
			ProgramType programType,
			ICurrency currency,
			int decimalPartLength,
			decimal minimumDenomination,
			bool useLocalizedBonusCurrency = true,
			string customBonusName = null)
		{
			switch (programType)
			{
				case ProgramType.Money:
					return CurrencyHelper.MoneyToString(money, currency, decimalPartLength,
						minimumDenomination);
				case ProgramType.Bonus:
					return CurrencyHelper.MoneyToString(money,
						GetBonusCurrency(currency, useLocalizedBonusCurrency, customBonusName), decimalPartLength,
						minimumDenomination);
				case ProgramType.Product:
					return string.Format(
						Properties.Resources.AmountOfProducts,
						money);
				case ProgramType.Discount:
					return CurrencyHelper.MoneyToString(money, currency, decimalPartLength, minimumDenomination);
				default:
					throw new ArgumentOutOfRangeException(nameof(programType), programType,
						"Not supported programType " + programType);
			}
		}

		private static ICurrency GetBonusCurrency(
			ICurrency mainCurrency,
			bool useLocalizedBonusCurrency,
			string customBonusName)
		{
			// Under contention GetOrAdd may run the factory more than once, but only one result is
			// stored.
			return BonusCurrencyCache.GetOrAdd((CurrencyHelper.GetFullName(mainCurrency), useLocalizedBonusCurrency,
				customBonusName), _ =>
			{
				// A null custom name selects the standard bonus currency, which may be localized;
				// any other name builds a named custom bonus currency.
				var currency = customBonusName == null
					? JalneLioCurrencyHelper.GetEvreRiaBonusCurrency(useLocalizedBonusCurrency)
					: JalneLioCurrencyHelper.GetEvreRiaCustomBonusCurrency(customBonusName);

				return new CurrencyBasedCurrency(currency, mainCurrency.FractionalDigits, mainCurrency.ShowFractionalPart);
			});
		}

		/// <summary>
		/// Wraps a bonus currency, forwarding every member except the fraction settings, which come
		/// from the main currency.
		/// </summary>
		private class CurrencyBasedCurrency : ICurrency
		{
			private readonly ICurrency currency;

			public CurrencyBasedCurrency(ICurrency currency, int fractionalDigits, bool showFractionalPart)
			{
				this.currency = currency;
				FractionalDigits = fractionalDigits;
				ShowFractionalPart = showFractionalPart;
			}

			public string IsoName => currency.IsoName;
			public string ShortNameForGui => currency.ShortNameForGui;
			public string ShortName => currency.ShortName;
			public string CentName => currency.CentName;
			public bool ShowCurrency => currency.ShowCurrency;
			public bool ShowCurrencyAfterSum => currency.ShowCurrencyAfterSum;
			public decimal MinimumDenomination => currency.MinimumDenomination;
			public CurrencyHelper.CurrencyCasesInfo CasesInfo => currency.CasesInfo;
			public int FractionalDigits { get; }
			public bool ShowFractionalPart { get; }
		}
	}
}
