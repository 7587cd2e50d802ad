/*
 * Converts phone strings to a compact "+<code><digits>" form by matching anchored patterns and
 * joining their digit groups, and also validates and masks them. The four-argument Normalize tries
 * three shapes in order: a number with its own code, a ten-digit number prefixed with the setup
 * country code, and a short number prefixed with the country and city codes. A candidate is kept
 * only if it passes IsMatch; otherwise the trimmed input is returned. Validate checks the same
 * shapes in the same order.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Brarovo.Framework;

namespace jalneLio.Common
{
	public class PhoneUtils
	{
		/// <summary>
		/// Group 1 is the optional code, either "8" or one to three digits with an optional plus.
		/// Groups 2 to 5 hold 3, 3, 2 and 2 digits, so "8 (912) 345-67-89" gives "8", "912", "345",
		/// "67", "89".
		/// </summary>
		public const string PhoneRegexStringWithOptionalCode = @"^(8|\+?\d{1,3})? ?\(?(\d{3})\)? ?(\d{3})[ -]?(\d{2})[ -]?(\d{2})$";
		public const string PhoneRegexStringWithRequiredCode = @"^(8|\+?\d{1,3}) ?\(?(\d{3})\)? ?(\d{3})[ -]?(\d{2})[ -]?(\d{2})$";
		private const string PhoneWithoutCountryCodeRegexString = @"^\(?(\d{3})\)? ?(\d{3})[ -]?(\d{2})[ -]?(\d{2})$";
		/// <summary>
		/// Same layout, but every digit group may be shorter or empty, so partly typed input still
		/// matches.
		/// </summary>
		private const string UncompletedPhoneRegexString = @"^(8|\+?\d{1,3})? ?\(?(\d{0,3})\)? ?(\d{0,3})[ -]?(\d{0,2})[ -]?(\d{0,2})$";
		/// <summary>
		/// Group 1 is an optional plus-prefixed code, then groups of up to 3, then 1 or 2, then
		/// exactly 2 digits, as in "123-45-67".
		/// </summary>
		private const string ShortPhoneRegexString = "^(\\+\\d{1,3})? ?(\\d{0,3})[ -]?(\\d{1,2})[ -]?(\\d{2})$";

		private static readonly Regex PhoneRegexWithOptionalCode = new Regex(PhoneRegexStringWithOptionalCode,
			RegexOptions.Compiled | RegexOptions.Singleline);

		private static readonly Regex PhoneRegexWithRequiredCode = new Regex(PhoneRegexStringWithRequiredCode,
			RegexOptions.Compiled | RegexOptions.Singleline);

		private static readonly Regex PhoneWithoutCountryCodeRegex = new Regex(PhoneWithoutCountryCodeRegexString,
			RegexOptions.Compiled | RegexOptions.Singleline);
		
		private static readonly Regex UncompletedPhoneRegex = new Regex(UncompletedPhoneRegexString,
			RegexOptions.Compiled | RegexOptions.Singleline);

		private static readonly Regex ShortPhoneRegex = new Regex(ShortPhoneRegexString,
			RegexOptions.Compiled | RegexOptions.Singleline);
		

		public static string Normalize(string phone)
		{
			// Skip(2) drops the whole match and the code, so "8 (912) 345-67-89" becomes "+7" +
			// "9123456789". When nothing matches, every group is empty and the result is an empty
			// string.
			var match = PhoneRegexWithOptionalCode.Match(phone);
			return GetNormalizedCountryCode(match.Groups[1].Value) +
				match.Groups.Cast<Group>().Skip(2).Select(g => g.Value).Join("");
		}

		public static string TryNormalize(string phone)
		{
			// Returns null when even the partial pattern fails; otherwise the normalized code is
			// followed by whatever digits were captured.
			var match = UncompletedPhoneRegex.Match(phone);
			return match.Success && match.Groups.Count > 1
				? GetNormalizedCountryCode(match.Groups[1].Value) +
						match.Groups.Cast<Group>().Skip(2).Select(g => g.Value).Join("")
				: null;
		}

		public static string Normalize(string phone, string cultureName, string cityCode, string cafeSetupCountryCode)
		{
			if (IsMatch(phone))
			{
				return Normalize(phone);
			}

			if (IsMatchNumberWithoutCountryCode(phone))
			{
				// With setup code "7", "(912) 345-67-89" becomes "+79123456789". An empty setup
				// code leaves ten bare digits, which fail IsMatch, so the short-number step is
				// tried next.
				var normalizedNumberWithoutCountryCode = NormalizeNumberWithoutCountryCode(phone, cafeSetupCountryCode);
				if (IsMatch(normalizedNumberWithoutCountryCode))
				{
					return normalizedNumberWithoutCountryCode;
				}
			}

			if (IsMatchShortNumber(phone) && !string.IsNullOrWhiteSpace(cityCode) && !string.IsNullOrWhiteSpace(cafeSetupCountryCode))
			{
				var normalizedNumber = NormalizeShortNumber(phone, cultureName, cityCode, cafeSetupCountryCode);
				if (IsMatch(normalizedNumber))
				{
					return normalizedNumber;
				}
			}

			return phone.TrimSafe();
		}

		public static bool Validate(string phone, string cultureName, string cityCode, string cafeSetupCountryCode)
		{
			if (string.IsNullOrWhiteSpace(phone))
			{
				return false;
			}
			
			if (IsMatch(phone))
			{
				return true;
			}

			if (IsMatchNumberWithoutCountryCode(phone))
			{
				return true;
			}

			// A number without a country code is already accepted above, even with no setup code.
			// Short numbers also need both codes and exactly one city code, so cityCode must
			// contain no ';'.
			return IsMatchShortNumber(phone) &&
				!cafeSetupCountryCode.IsNullOrWhiteSpace() &&
				!cityCode.IsNullOrWhiteSpace() &&
				(cityCode.Split(';').Count() == 1) &&
				IsMatch(NormalizeShortNumber(phone, cultureName, cityCode, cafeSetupCountryCode));
		}

		public static bool IsMatch(string phone)
		{
			return PhoneRegexWithRequiredCode.Match(phone).Success;
		}

		public static bool IsMatchNumberWithoutCountryCode(string phone)
		{
			var match = PhoneWithoutCountryCodeRegex.Match(phone);

			// Besides a successful match, the whole match and each of the four digit groups must
			// be non-blank.
			return match.Success && match.Groups.Count == 5
				&& match.Groups.OfType<Group>().Take(5).All(g => g.Success && !g.Value.IsNullOrWhiteSpace());
		}

		private static string NormalizeNumberWithoutCountryCode(string phone, string cafeSetupCountryCode)
		{
			var normalizedCode = GetNormalizedCountryCode(cafeSetupCountryCode);
			var match = PhoneWithoutCountryCodeRegex.Match(phone);
			return normalizedCode + match.Groups.Cast<Group>().Skip(1).Select(g => g.Value).Join("");
		}

		/// <summary>
		/// Маскирует цифры в строке phone, оставляя открытыми первые две и последние три цифры.
		/// Если phone равен null или пуст, он возвращается без изменений.
		/// </summary>
		public static string MaskPhone(string phone)
		{
			if (string.IsNullOrEmpty(phone))
			{
				return phone;
			}

			const char maskingSym = '*';

			var chars = phone.ToCharArray();

			// With fewer than two digits the first loop never breaks, this stays at the length and
			// nothing is masked.
			var groupBeginIndex = chars.Length;

			var digitsSeqCount = 0;
			for (int i = 0; i < chars.Length; i++)
			{
				if (Char.IsDigit(chars[i]))
				{
					digitsSeqCount++;
				}

				if (digitsSeqCount == 2)
				{
					groupBeginIndex = i;
					break;
				}
			}

			var groupEndIndex = chars.Length;
			digitsSeqCount = 0;
			// Scanning back stops at groupBeginIndex so the kept head and tail cannot overlap. For
			// "+79123456789" the second digit is at index 2 and the third digit from the end is at
			// index 9, so indices 3 to 8 are masked, giving "+79******789".
			for (var i = chars.Length - 1; i >= groupBeginIndex; i--)
			{
				if (Char.IsDigit(chars[i]))
				{
					digitsSeqCount++;
				}
				if (digitsSeqCount == 3)
				{
					groupEndIndex = i;
					break;
				}
			}

			for (var i = groupBeginIndex + 1; i < groupEndIndex; i++)
			{
				if (Char.IsDigit(chars[i]))
				{
					chars[i] = maskingSym;
				}
			}

			return new string(chars);
		}

		#region Приватные методы
		
		private static string NormalizeShortNumber(string phone, string cultureName, string cityCode, string cafeSetupCountryCode)
		{
			var normalizedCode = GetNormalizedCountryCode(cafeSetupCountryCode);
			// The first occurrence of the normalized code is cut out before matching. With code
			// "7" and city "343", "123-45-67" yields "+7" + "343" + "1234567", which passes
			// IsMatch.
			var index = phone.IndexOf(normalizedCode);
			phone = index >= 0 ? phone.Remove(index, normalizedCode.Length) : phone;
			var match = ShortPhoneRegex.Match(phone);
			return normalizedCode + cityCode + match.Groups.Cast<Group>().Skip(2).Select(g => g.Value).Join("");
		}

		private static bool IsMatchShortNumber(string phone)
		{
			var match = ShortPhoneRegex.Match(phone);
			return match.Success;
		}

		private static string GetNormalizedCountryCode(string countryCode)
		{
			// Null or empty is returned unchanged and "8" maps to "+7". Any other code gets a
			// leading plus if it lacks one, so "375" becomes "+375".
			if (countryCode.IsNullOrEmpty())
			{
				return countryCode;
			}

			if (countryCode == "8")
			{
				return "+7";
			}

			return (countryCode[0] != '+') ? $"+{countryCode}" : countryCode;
		}

		#endregion

		public static string RemoveFirstPlus(string phone)
		{
			// TrimStart removes every leading plus, so "++7" becomes "7".
			return phone.StartsWith("+") ? phone.TrimStart('+') : phone;
		}
	}
}
