/*
 * Flag helpers for Weekdays. IsDaySet needs every bit of dayToCheck to be present, and SetDay only
 * adds bits and never clears them.
 */
using System.Diagnostics.CodeAnalysis;

// ReSharper disable once CheckNamespace
namespace jalneLio.Domain.BO
{
	public static class WeekdaysExtension
	{
		public static bool IsDaySet(this Weekdays weekdays, Weekdays dayToCheck)
		{
			return (weekdays & dayToCheck) == dayToCheck;
		}

		public static Weekdays SetDay(this Weekdays weekdays, bool set, Weekdays dayToSet)
		{
			return set ? weekdays | dayToSet : weekdays;
		}
	}
}
