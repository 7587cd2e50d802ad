/*
 * Holds per-company export batch size and prefetch count, plus a LongLockWindow text that can be
 * parsed into time windows. ParseWindows splits the text on
 * StringExtensions.SeparatorsSemicolonAndComma, trims each piece and keeps only pieces that
 * TryParseWindow accepts. Malformed pieces are dropped silently.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Common;

namespace jalneLio.Service.Contracts.Data.BizSettings.CompanyExport
{
	[DataContract]
	public class SpecificBatchSizesSetting
	{
		[DataMember]
		public short CompanyId { get; set; }
		[DataMember]
		public int BatchSize { get; set; }
		[DataMember]
		public int PrefetchPacketsCount { get; set; }
		/// <summary>
		/// Например, "00:40:00-05:30:00"
		/// </summary>
		[DataMember]
		public string LongLockWindow { get; set; }

		/// <summary>
		/// Splits at the first '-' and parses each trimmed side with TimeSpan.TryParse under the
		/// current culture. For example, "23:00-06:00" gives start 23:00 and end 06:00.
		/// </summary>
		private static bool TryParseWindow(string value, out TimeSpan start, out TimeSpan end)
		{
			start = TimeSpan.Zero;
			end = TimeSpan.Zero;

			if (string.IsNullOrWhiteSpace(value))
			{
				return false;
			}

			var separatorIndex = value.IndexOf('-');

			// Rejects a dash at the start or end, so "-06:00" and "23:00-" both fail.
			if (separatorIndex <= 0 || separatorIndex == value.Length - 1)
			{
				return false;
			}

			var startString = value.Substring(0, separatorIndex).Trim();
			var endString = value.Substring(separatorIndex + 1).Trim();

			if (!TimeSpan.TryParse(startString, out start))
			{
				return false;
			}

			if (!TimeSpan.TryParse(endString, out end))
			{
				return false;
			}
			// A window whose start equals its end, such as "05:00-05:00", is refused.
			if (start == end)
			{
				return false;
			}

			// разрешаем окна, проходящие через полночь, например 23:00-06:00
			// start > end тоже допустимо
			return true;
		}

		/// <summary>
		/// Returns an empty list for null or blank input and never returns null.
		/// </summary>
		public static IReadOnlyList<(TimeSpan start, TimeSpan end)> ParseWindows(string value)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				return Array.Empty<(TimeSpan, TimeSpan)>();
			}

			var parts = value.Split(StringExtensions.SeparatorsSemicolonAndComma, StringSplitOptions.RemoveEmptyEntries);
			var result = new List<(TimeSpan, TimeSpan)>(parts.Length);

			foreach (var part in parts)
			{
				var trimmed = part.Trim();

				if (TryParseWindow(trimmed, out var start, out var end))
				{
					result.Add((start, end));
				}
			}

			return result;
		}
	}
}
