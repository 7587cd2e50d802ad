/*
 * Parses "latitude,longitude" text into a Location, returning false instead of throwing on null,
 * malformed or out-of-range input.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace jalneLio.Common
{
	public static class LocationHelper
	{
		/// <summary>
		/// Two signed decimals separated by a comma, with optional whitespace after the comma;
		/// groups 1 and 3 hold the numbers. No leading plus, no exponent, and no space before the
		/// comma or around the whole string is accepted.
		/// </summary>
		private const string LatLongRegexString =
			@"^(\-?\d+(\.\d+)?),\s*(\-?\d+(\.\d+)?)$";

		private static readonly Regex LatLongRegex =
			new Regex(LatLongRegexString, RegexOptions.Compiled | RegexOptions.Singleline);

		public static bool ValidateAndGetLocation(string latLongStr, out Location location)
		{
			location = null;

			if (latLongStr == null)
			{
				return false;
			}

			var match = LatLongRegex.Match(latLongStr);
			if (!match.Success)
			{
				return false;
			}

			// Parsing with the invariant culture keeps the dot as the decimal separator whatever
			// the thread's culture. Example: "55.75, 37.61" gives latitude 55.75 and longitude
			// 37.61.
			if (!double.TryParse(match.Groups[1].Value, NumberStyles.Number,
				CultureInfo.InvariantCulture, out var latitude))
			{
				return false;
			}

			if (!double.TryParse(match.Groups[3].Value, NumberStyles.Number,
				CultureInfo.InvariantCulture, out var longitude))
			{
				return false;
			}

			// The bounds are inclusive, so "90,180" passes and "90.5,0" fails.
			if (latitude < -90d || latitude > 90d || longitude < -180d || longitude > 180d)
			{
				return false;
			}

			location = new Location(latitude, longitude);
			return true;
		}
	}
}
