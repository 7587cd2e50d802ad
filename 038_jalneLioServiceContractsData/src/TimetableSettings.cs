/*
 * Schedule settings: a mode plus the day of week, day of month and yearly day and month that go
 * with it.
 */
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract]
	public class TimetableSettings
	{
		[DataMember]
		public TimetableMode Mode { get; set; }

		[DataMember]
		public int SelectedDayOfMonth { get; set; }

		[DataMember]
		public DaysOfWeek DaysOfWeek { get; set; }

		[DataMember]
		public int AnnuallyDay { get; set; }

		[DataMember]
		public int AnnuallyMonth { get; set; }

		public TimetableSettings()
		{
		}

		/// <summary>
		/// Parameter order differs from property order: days of week come before the day of month.
		/// </summary>
		public TimetableSettings(TimetableMode mode, DaysOfWeek daysOfWeek, int dayOfMonth, int annuallyDay, int annuallyMonth)
		{
			this.Mode = mode;
			this.DaysOfWeek = daysOfWeek;
			this.SelectedDayOfMonth = dayOfMonth;
			this.AnnuallyDay = annuallyDay;
			this.AnnuallyMonth = annuallyMonth;
		}

		/// <summary>
		/// Nested enum numbered from 0, so a default-constructed instance has Mode Daily. Inside
		/// this class, TimetableMode names this nested enum rather than any type from the imported
		/// namespace.
		/// </summary>
		public enum TimetableMode
		{
			Daily,
			Weekly,
			Monthly,
			Annually
		}
	}
}
