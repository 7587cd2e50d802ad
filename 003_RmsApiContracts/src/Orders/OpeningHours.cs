/*
 * Opening hours for one numbered day of the week, with From and To strings and AllDay and Closed
 * flags that only code inside the class can set.
 */
using System.Runtime.Serialization;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.Orders
{
    [DataContract]
    public sealed class OpeningHours
    {
        /// <summary>
        /// From and To start as empty strings rather than null, and both flags start false.
        /// </summary>
        public OpeningHours(int dayOfWeek)
        {
            DayOfWeek = dayOfWeek;
            From = string.Empty;
            To = string.Empty;
        }

        /// <summary>
        /// The flags have private setters, so apart from deserialization these two factories are
        /// the way to mark a day closed or open all day; both leave From and To empty.
        /// </summary>
        public static OpeningHours CreateClosed(int dayOfWeek)
        {
            return new OpeningHours(dayOfWeek)
            {
                Closed = true
            };
        }

        public static OpeningHours CreateAllDay(int dayOfWeek)
        {
            return new OpeningHours(dayOfWeek)
            {
                AllDay = true
            };
        }

        [DataMember(Name = "dayOfWeek", IsRequired = true)]
        public int DayOfWeek { get; set; }

        [DataMember(Name = "from", IsRequired = false)]
        public string From { get; set; }

        [DataMember(Name = "to", IsRequired = false)]
        public string To { get; set; }

        [DataMember(Name = "allDay", IsRequired = true)]
        public bool AllDay { get; private set; }

        [DataMember(Name = "closed", IsRequired = true)]
        public bool Closed { get; private set; }
    }
}
