/*
 * Models one opening-hours interval and converts between it and the text form hh:mm-hh:mm, with
 * fixed strings for a day off and for all day. ConvertWorkTime splits a semicolon-separated list
 * and hands each piece to Parse, and ToString writes one interval back. Bad text does not raise an
 * error: Parse returns an instance with only the fields it could read.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
	//	За основу взята 
	//	http://schema.org/OpeningHoursSpecification
	[DataContract]
	public class OrganizationWorkTime
	{
		const string AllDayStr = "00:00-24:00";
		const string DayOffStr = "00:00-00:00";
		const string TimeFormat = @"hh\:mm";

		[DataMember(IsRequired = true)]
		public TimeSpan? From { get; set; }

		[DataMember(IsRequired = true)]
		public TimeSpan? To { get; set; }

		[DataMember(IsRequired = true)]
		public bool AllDay { get; set; }

		[DataMember(IsRequired = true)]
		public bool DayOff { get; set; }

		public override string ToString()
		{
			if (DayOff)
				return DayOffStr;

			if (AllDay)
				return AllDayStr;

			// An interval missing either end is written as an empty string, which Parse reads back
			// as an instance with nothing set.
			if (!From.HasValue || !To.HasValue)
				return string.Empty;

			return $"{ConvertTimeSpan(From)}-{ConvertTimeSpan(To)}";
		}

		public static OrganizationWorkTime[] ConvertWorkTime(string workTime)
		{
			if (string.IsNullOrEmpty(workTime))
				return Array.Empty<OrganizationWorkTime>();

			// Each piece becomes an instance, including empty ones such as the one after a
			// trailing ';'. For example, "09:00-18:00;00:00-00:00" gives one interval and one day
			// off.
			return workTime.Split(';')
				.Select(Parse)
				.ToArray();
		}

		public static OrganizationWorkTime Parse(string val) 
		{
			var res = new OrganizationWorkTime();

			if (string.IsNullOrEmpty(val))
				return res;

			if (val == DayOffStr)
			{
				res.DayOff = true;
				return res;
			}

			// Matched as a literal before any time parsing, because the hh format only reads hours
			// 0 to 23 and would reject 24:00.
			if (val == AllDayStr)
			{
				res.AllDay = true;
				return res;
			}

			// Exactly one '-' is needed, so "09:00" or "09:00-12:00-18:00" returns an instance
			// with nothing set.
			var parts = val.Split('-');

			if (parts.Length != 2)
				return res;

			TimeSpan timeSpan;

			if (TimeSpan.TryParseExact(parts[0], TimeFormat, CultureInfo.InvariantCulture, out timeSpan))
				res.From = timeSpan;
			else
				return res; 

			// If the end fails to parse, From is cleared too, so "09:00-9pm" leaves both ends null
			// instead of half an interval.
			if (TimeSpan.TryParseExact(parts[1], TimeFormat, CultureInfo.InvariantCulture, out timeSpan))
				res.To = timeSpan;
			else
				res.From = null;

			return res;
		}

		/// <summary>
		/// Formats two-digit hours and minutes, e.g. 9 h 5 min gives 09:05. Days are dropped, so
		/// 1.02:00 gives 02:00, and null gives an empty string.
		/// </summary>
		public static string ConvertTimeSpan(TimeSpan? time) => 
			time?.ToString(TimeFormat) ?? string.Empty;
	}
}
