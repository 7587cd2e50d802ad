/*
 * Holds the happy-hour condition settings: a list of day and time items, flags for the order
 * events the condition applies to, and how the time zone is chosen. ToString renders one "<...>"
 * block per item, joined by ";", and each block repeats the shared flags. An empty Items list
 * gives an empty string.
 */
using System.Linq;
using jalneLio.Common;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Condition;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Conditions.HappyHour
{
	public sealed class HappyHourConditionSettings : IActionConditionSettings
	{
		public bool ApplyOnCreateOrder { get; set; }
		public bool ApplyOnCloseOrder { get; set; }
		public bool ApplyOnOrderItemPrintTime { get; set; }
		public TimeZoneSource? TimeZoneSource { get; set; }
		public string FixedTimeZoneId { get; set; }

		public override string ToString()
		{
			return string.Join(";", Items.Select(
				i => $"<Days={i.Days.AsString()}," +
					$"From={i.TimeFrom}," +
					$"To={i.TimeTo}," +
					$"ApplyOnCreate={ApplyOnCreateOrder}," +
					$"ApplyOnClose={ApplyOnCloseOrder}," +
					$"ApplyOnOrderItemPrintTime={ApplyOnOrderItemPrintTime}," +
					$"TimeZoneSource={(TimeZoneSource == null ? "null" : TimeZoneSource.Value.ToName())}" +
					(FixedTimeZoneId == null ? "" : $"FixedTimeZoneId={FixedTimeZoneId}") +
					">"
			));
		}

		/// <summary>
		/// Starts as an empty list, so a new instance prints as an empty string.
		/// </summary>
		public System.Collections.Generic.List<HappyHourConditionSettingItem> Items =
			new System.Collections.Generic.List<HappyHourConditionSettingItem>();
	}
}
