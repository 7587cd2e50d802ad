/*
 * Decides whether an order, or each of its items, falls into a weekly happy-hour timetable.
 * Settings are parsed from a string dictionary into three parts: flags for when to apply the
 * check, a time zone source, and rows that each hold a time window and days of the week. At check
 * time a moment is converted to the chosen time zone, and its local weekday and time of day are
 * matched against the rows. When item print time checking is on, the result is the set of matching
 * item ids. Otherwise the order's delivery, open and close times decide a plain result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using LoyaltyProgramEngine.Conditions.HappyHour;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.Exceptions;
using jalneLio.Common;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using Brarovo.Framework.Common;
using OrderItem = LoyaltyProgramEngine.Context.OrderItem;
using MarketingCampaignInfo = LoyaltyProgramEngine.MarketingCampaignInfo;

namespace LoyaltyProgramEngine.Conditions
{
    /// <summary>
    /// Result carrying the ids of order items whose print time fell into the timetable; it counts
    /// as satisfied when that set holds at least one id.
    /// </summary>
    public sealed class HappyHourConditionCheckOrderItemsResult : IHappyHourConditionCheckOrderItemsResult
    {
        public HappyHourConditionCheckOrderItemsResult(ISet<Guid> orderItemIds)
        {
            SatisfiedOrderItems = orderItemIds;
            IgnoreForMultiplier = false;
        }

        // IConditionCheckResult
        public ISet<Guid> SatisfiedOrderItems { get; }
        public bool IsSatisfied => SatisfiedOrderItems.Count > 0;
        /// <summary>
        /// Has no count of its own, so the text form prints 1 in its place.
        /// </summary>
        public int? ActivationsCount => null;
        /// <summary>
        /// Set only inside the assembly, by the not-satisfied path of the condition, to explain an
        /// empty result.
        /// </summary>
        public string LogFailReason { get; internal set; }
        public bool IgnoreForMultiplier { get; }
        
        public override string ToString()
        {
            return AppendToStringBuilder(new StringBuilder()).ToString();
        }

        public StringBuilder AppendToStringBuilder(StringBuilder sb)
        {
            if(!IsSatisfied)
            {
                return sb.Append("NOT satisfied (", LogFailReason, ")");
            }
            // Gives text such as "Satisfied: 1 for Items:[id1, id2]", listing the satisfied ids.
            return sb.Append("Satisfied: ", ActivationsCount?.ToString() ?? "1", " for Items:[").Join(", ", SatisfiedOrderItems).Append("]");
        }
    }

    public abstract class BaseHappyHourCondition : BaseCondition<HappyHourConditionSettings>
    {
        protected override HappyHourConditionSettings SetSettings(Dictionary<string, string> values)
        {
            HappyHourConditionSettings setting = new HappyHourConditionSettings();

            // These three flags depend only on whether the key is present; its value is never
            // read.
            setting.ApplyOnCreateOrder = values.TryGetValue("ApplyOnCreateOrder", out _);
            setting.ApplyOnCloseOrder = values.TryGetValue("ApplyOnCloseOrder", out _);
            setting.ApplyOnOrderItemPrintTime = values.TryGetValue("ApplyOnOrderItemPrintTime", out _);
            // An absent or unparsable time zone source leaves whatever value the new settings
            // object starts with.
            if(values.TryGetValue("TimeZoneSource", out string timeZoneSourceStr))
            {
                if(Enum.TryParse(timeZoneSourceStr, out TimeZoneSource timeZoneSource))
                {
                    setting.TimeZoneSource = timeZoneSource;
                }
            }
            if(setting.TimeZoneSource == TimeZoneSource.FixedTimeZone)
            {
                // Without an explicit id, a fixed time zone falls back to an id that
                // TimeZoneHelper derives from the current thread's UI culture name.
                setting.FixedTimeZoneId = values.TryGetValue("FixedTimeZoneId", out string fixedTimeZoneId)
                    ? fixedTimeZoneId
                    : TimeZoneHelper.GetTimeZoneIdByCulture(Thread.CurrentThread.CurrentUICulture.Name);
            }
            setting.Items = GetTimetable(values);
            return setting;
        }

        /// <summary>
        /// Builds one timetable row per comma-separated TimeFrom[] entry, pairing it with the
        /// TimeTo[] entry at the same index; if either key is missing the timetable is empty.
        /// </summary>
        protected List<HappyHourConditionSettingItem> GetTimetable(Dictionary<string, string> values)
        {
            List<HappyHourConditionSettingItem> timetable = new List<HappyHourConditionSettingItem>();

            if(values.TryGetValue("TimeFrom[]", out string timeFromsStr)
               && values.TryGetValue("TimeTo[]", out string timeTosStr))
            {
                var timeFroms = timeFromsStr.Split(',');
                var timeTos = timeTosStr.Split(',');
                var timetableDaysOfWeek = EnumUtils.GetValues<DayOfWeek>().ToArray();

                // TimeTo[] must have at least as many entries as TimeFrom[], since entry i of both
                // is read and a shorter list throws IndexOutOfRangeException.
                for(int i = 0; i < timeFroms.Length; i++)
                {
                    HappyHourConditionSettingItem item = new HappyHourConditionSettingItem();
                    // Times are parsed with the invariant culture; an entry that fails to parse
                    // leaves the TimeSpan at zero, which is 00:00.
                    if(TimeSpan.TryParse(timeFroms[i], CultureInfo.InvariantCulture, out var timeFrom))
                    {
                        item.TimeFrom = timeFrom;
                    }

                    if(TimeSpan.TryParse(timeTos[i], CultureInfo.InvariantCulture, out var timeTo))
                    {
                        item.TimeTo = timeTo;
                    }

                    foreach(DayOfWeek day in timetableDaysOfWeek)
                    {
                        // Day keys use 1-based row numbers: row 0 is enabled on Monday when the
                        // key "Monday[1]" exists, whatever its value.
                        if(values.ContainsKey(day + "[" + (i + 1) + "]"))
                        {
                            item.Days.Add(day);
                        }
                    }
                    timetable.Add(item);
                }
            }
            return timetable;
        }
    }

    /// <summary>
    /// One timetable row: a time window that applies on each listed day; the string forms give both
    /// bounds as hours and minutes.
    /// </summary>
    public class HappyHourConditionSettingItem
    {
        public TimeSpan TimeFrom { get; set; }
        public TimeSpan TimeTo { get; set; }

        public string TimeFromStr => TimeFrom.ToString(@"hh\:mm");

        public string TimeToStr => TimeTo.ToString(@"hh\:mm");

        public readonly List<DayOfWeek> Days = new List<DayOfWeek>();
    }



    public class HappyHourCondition
        : BaseHappyHourCondition, IOrderCondition
    {
        private HappyHourConditionSettings CurrentSettings => settings.CurrentSettings;

        /// <summary>
        /// Opening or closing an order forms one mode and item print time the other; CheckCondition
        /// tries the item mode first.
        /// </summary>
        private bool ShouldCheckOrder => CurrentSettings.ApplyOnCreateOrder || CurrentSettings.ApplyOnCloseOrder;
        private bool ShouldCheckOrderItems => CurrentSettings.ApplyOnOrderItemPrintTime;

        public IConditionCheckResult CheckCondition(IOrderConditionContext context, MarketingCampaignInfo campaignInfo)
        {
            // Item mode wins over order mode when both are enabled, so the order times are not
            // consulted. The result may hold no ids, and is then not satisfied.
            if(ShouldCheckOrderItems)
            {
                return new HappyHourConditionCheckOrderItemsResult(CheckOrderItems(context));
            }

            if(ShouldCheckOrder && CheckOrder(context))
            {
                return ConditionCheckResult.GetSatisfied();
            }

            return GetNotSatisfied(context);
        }

        /// <summary>
        /// Throws when the order is missing, because its open and close times are needed.
        /// </summary>
        private bool CheckOrder(IOrderConditionContext context)
        {
            if(context.Order == null)
            {
                throw new LoyaltyProgramEngineException("Order is null for HappyHourCondition {0}", Id);
            }

            if(CurrentSettings.ApplyOnCreateOrder || CurrentSettings.ApplyOnCloseOrder)
            {
                // Passes if any of the delivery date, open time or close time falls in the
                // timetable. The delivery date is checked only when closing is enabled, like the
                // close time.
                if(!IsCloseSatisfy(context, context.Delivery?.DeliveryDate)
                   && !IsOpenSatisfy(context, context.Order.OpenTime)
                   && !IsCloseSatisfy(context, context.Order.CloseTime))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// A missing date or a disabled closing check counts as not matching.
        /// </summary>
        private bool IsCloseSatisfy(IOrderConditionContext context, DateTimeOffset? close)
        {
            if(close == null || !CurrentSettings.ApplyOnCloseOrder)
            {
                return false;
            }
            return CheckDateTime(context, close.Value);
        }

        private bool IsOpenSatisfy(IOrderConditionContext context, DateTimeOffset open)
        {
            if(!CurrentSettings.ApplyOnCreateOrder)
            {
                return false;
            }
            return CheckDateTime(context, open);
        }

        /// <summary>
        /// Builds a fail reason holding the machine's local zone id, the order's open, close and
        /// delivery times and the settings. It returns that reason as an empty item result in item
        /// mode or as a plain failure otherwise.
        /// </summary>
        private IConditionCheckResult GetNotSatisfied(IOrderConditionContext context)
        {
            var logFailReason = $"SystemTimeZone={TimeZoneInfo.Local.Id}," +
                $"OpenTime.LocalDateTime={context.Order.OpenTime.LocalDateTime:G}, OpenTime.Offset={context.Order.OpenTime.Offset}, " +
                $"CloseTime.LocalDateTime={context.Order.CloseTime?.LocalDateTime.ToString("G") ?? "null"}, " +
                $"DeliveryDate.LocalDateTime={context.Delivery?.DeliveryDate.LocalDateTime.ToString("G") ?? "null"}, condition={CurrentSettings}";

            if(CurrentSettings.ApplyOnOrderItemPrintTime)
            {
                return new HappyHourConditionCheckOrderItemsResult(new HashSet<Guid>()) { LogFailReason = logFailReason };
            }

            return ConditionCheckResult.GetNotSatisfied(logFailReason);
        }

        private ISet<Guid> CheckOrderItems(IOrderConditionContext context)
        {
            // Items without a print time are judged by the current time converted to the
            // configured zone.
            DateTimeOffset defaultPrintTime = ApplyOffset(context, SystemTime.NowOffset);

            if(!CurrentSettings.ApplyOnOrderItemPrintTime)
            {
                return new HashSet<Guid>();
            }
            
            // Keeps the ids of items whose print time fits the timetable; the fallback keeps the
            // result non-null when the helper returns null.
            return context.Order.Items
                .Where(item =>
                {
                    DateTimeOffset printTime = item.PrintTime ?? defaultPrintTime;
                    return CheckDateTime(context, printTime);
                })
                .Select(item => item.Id)
                .ToHashSetOrNull() ?? new HashSet<Guid>();
        }

        /// <summary>
        /// Uses the wall-clock DateTime of the converted value, so a moment of 16:30 at +00:00
        /// checked in a zone at +03:00 is matched as 19:30 on that zone's weekday.
        /// </summary>
        private bool CheckDateTime(IOrderConditionContext context, DateTimeOffset date)
        {
            DateTime dateToCheck = ApplyOffset(context, date).DateTime;


            // A row matches only when its day list contains the weekday and the time fits its
            // window; a row with no days never matches.
            return CurrentSettings.Items.Any(item => item.Days.Contains(dateToCheck.DayOfWeek)
                                                     && TimeFits(dateToCheck.TimeOfDay, item.TimeFrom, item.TimeTo));
        }

        /// <summary>
        /// Without a zone id, or when the zone cannot be found, the value keeps its own offset, and
        /// its local time is what gets matched.
        /// </summary>
        private DateTimeOffset ApplyOffset(IOrderConditionContext context, DateTimeOffset dateTime)
        {
            string timeZoneId = GetTimeZoneId(context);
            if(timeZoneId == null)
            {
                return dateTime;
            }

            TimeZoneInfo timeZoneInfo = GetTimeZoneByIdSafe(context, timeZoneId);
            if(timeZoneInfo != null)
            {
                return TimeZoneInfo.ConvertTime(dateTime, timeZoneInfo);
            }

            return dateTime;
        }

        private string GetTimeZoneId(IOrderConditionContext context)
        {
            string timeZoneId;
            switch(CurrentSettings.TimeZoneSource)
            {
                // Both no source and Default mean no conversion.
                case null:
                    timeZoneId = null;
                    break;
                case TimeZoneSource.Default:
                    timeZoneId = null;
                    break;
                case TimeZoneSource.Company:
                    timeZoneId = context.Organization.PatternOrganizationTimeZoneId;
                    break;
                case TimeZoneSource.Organization:
                    timeZoneId = context.Organization.OrganizationTimeZoneId;
                    break;
                case TimeZoneSource.FixedTimeZone:
                    // A fixed zone with no id throws instead of falling back to no conversion.
                    timeZoneId = CurrentSettings.FixedTimeZoneId ?? throw new NullReferenceException("FixedTimeZone value not defined.");
                    break;
                default:
                    throw new ArgumentOutOfRangeException("TimeZoneSource", CurrentSettings.TimeZoneSource?.ToName(), "Unexpected TimeZoneSource type.");
            }
            return timeZoneId;
        }

        private static TimeZoneInfo GetTimeZoneByIdSafe(IOrderConditionContext context, string timeZoneId)
        {
            if(timeZoneId == null)
            {
                return null;
            }
            // Only the two lookup exceptions are caught and logged through the context; the caller
            // then gets null and skips conversion.
            try
            {
                return TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
            }
            catch(TimeZoneNotFoundException ex)
            {
                context.Log.Error(ex, $"Time zone was not found by id {timeZoneId}.");
            }
            catch(InvalidTimeZoneException ex)
            {
                context.Log.Error(ex, $"Time zone was not found by id {timeZoneId}.");
            }
            return null;
        }

        /// <summary>
        /// Inclusive at both ends, and an end of 00:00 lifts the upper bound: the window
        /// 18:00–00:00 accepts 23:30 but not 17:59.
        /// </summary>
        private static bool TimeFits(TimeSpan time, TimeSpan timeFrom, TimeSpan timeTo)
        {
            return time >= timeFrom && (time <= timeTo || timeTo == TimeSpan.Zero);
        }
    }
}
