/*
 * Reads named settings from a `NameValueCollection` section and converts them to typed values.
 * Every getter first fetches the raw string through `GetStringValue`, which passes the key and
 * `Section` to `ConfigHelper.Instance`. A derived class is expected to assign `Section` before any
 * getter is called. The plain getters parse directly and let parse exceptions escape. The
 * `Strict...OrDefault` getters return the default for a null or whitespace value and otherwise
 * throw an `ArgumentException` naming the key, the bad value and the default.
 */
using System;
using System.Collections.Specialized;

namespace jalneLio.Common.Config
{
	public abstract class AbstractAppSettingsProvider
	{
		/// <summary>
		/// Passed with every key to `ConfigHelper.Instance.GetValue`.
		/// </summary>
		protected NameValueCollection Section;

		public string GetStringValue(string key)
		{
			return ConfigHelper.Instance.GetValue(key, Section);
		}

		public bool GetBoolValue(string key)
		{
			return bool.Parse(GetStringValue(key));
		}

		public bool GetBoolValueOrDefault(string key, bool defaultValue = false)
		{
			// Only a null or empty string falls back to the default. A whitespace-only value still
			// goes to `bool.Parse` and throws, unlike the strict variant.
			var val = GetStringValue(key);
			return string.IsNullOrEmpty(val) ? defaultValue : bool.Parse(val);
		}

		public int GetIntValue(string key)
		{
			return int.Parse(GetStringValue(key));
		}

		public int? GetNullableIntValue(string key)
		{
			// Any value that does not parse gives null instead of throwing. This includes an empty
			// or non-numeric value and one outside the int range.
			return int.TryParse(GetStringValue(key), out var result) ? result : null;
		}

		public double GetDoubleValue(string key)
		{
			// With no format provider given, `double.Parse` uses the current culture's number
			// format, so the decimal separator expected depends on the thread's culture.
			return double.Parse(GetStringValue(key));
		}

		public short GetShortValue(string key)
		{
			return short.Parse(GetStringValue(key));
		}

		public TimeSpan GetTimeSpanValue(string key)
		{
			return TimeSpan.Parse(GetStringValue(key));
		}

		public float GetFloatValue(string key)
		{
			return float.Parse(GetStringValue(key));
		}

		public long GetLongValue(string key)
		{
			return long.Parse(GetStringValue(key));
		}

		public Guid GetGuidValue(string key)
		{
			return Guid.Parse(GetStringValue(key));
		}

		public bool GetStrictBoolValueOrDefault(string key, bool defaultValue)
		{
			var val = GetStringValue(key);
			if (string.IsNullOrWhiteSpace(val))
				return defaultValue;
			if (!bool.TryParse(val, out var result))
				throw new ArgumentException($"Configuration setting '{key}' has invalid value '{val}'. Must be 'true' or 'false' (default: {defaultValue}).");
			return result;
		}

		public int GetStrictIntValueOrDefault(string key, int defaultValue)
		{
			var val = GetStringValue(key);
			if (string.IsNullOrWhiteSpace(val))
				return defaultValue;
			if (!int.TryParse(val, out var result))
				throw new ArgumentException($"Configuration setting '{key}' has invalid value '{val}'. Must be an integer (default: {defaultValue}).");
			return result;
		}

		public int GetStrictNonNegativeIntValueOrDefault(string key, int defaultValue)
		{
			var val = GetStringValue(key);
			if (string.IsNullOrWhiteSpace(val))
				return defaultValue;
			// A negative number is rejected just like unparseable text. For example, "-1" throws,
			// while "0" is returned.
			if (!int.TryParse(val, out var result) || result < 0)
				throw new ArgumentException($"Configuration setting '{key}' has invalid value '{val}'. Must be a non-negative integer (default: {defaultValue}).");
			return result;
		}

		public long GetStrictPositiveLongValueOrDefault(string key, long defaultValue)
		{
			var val = GetStringValue(key);
			if (string.IsNullOrWhiteSpace(val))
				return defaultValue;
			// Zero is rejected as well as negatives, so "0" throws and "1" is returned.
			if (!long.TryParse(val, out var result) || result <= 0)
				throw new ArgumentException($"Configuration setting '{key}' has invalid value '{val}'. Must be a positive integer (default: {defaultValue}).");
			return result;
		}

		public TEnum GetStrictEnumValueOrDefault<TEnum>(string key, TEnum defaultValue)
			where TEnum : struct
		{
			var val = GetStringValue(key);
			if (string.IsNullOrWhiteSpace(val))
				return defaultValue;
			// `Enum.TryParse` here is case-sensitive. It also accepts numeric strings, so a value
			// such as "3" parses even if no member has that value.
			if (!Enum.TryParse<TEnum>(val, out var result))
				throw new ArgumentException($"Configuration setting '{key}' has invalid value '{val}'. Must be one of: {string.Join(", ", Enum.GetNames(typeof(TEnum)))} (default: {defaultValue}).");
			return result;
		}
	}
}
