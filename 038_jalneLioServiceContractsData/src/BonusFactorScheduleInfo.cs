/*
 * Describes one schedule entry for a bonus factor. It has a time-of-day window from TimeFrom to
 * TimeTo, one flag for each weekday, and flags for the order events it applies to. TimeZoneSource
 * and FixedTimeZoneId choose how the window's clock is read. It is a plain data contract with
 * every member required and no validation.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    public sealed class BonusFactorScheduleInfo
    {
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        public TimeSpan TimeFrom { get; set; }

        [DataMember(IsRequired = true)]
        public TimeSpan TimeTo { get; set; }

        /// <summary>
        /// The seven weekday flags are independent, so the type allows any combination, including
        /// none at all.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool Monday { get; set; }

        [DataMember(IsRequired = true)]
        public bool Tuesday { get; set; }

        [DataMember(IsRequired = true)]
        public bool Wednesday { get; set; }

        [DataMember(IsRequired = true)]
        public bool Thursday { get; set; }

        [DataMember(IsRequired = true)]
        public bool Friday { get; set; }

        [DataMember(IsRequired = true)]
        public bool Saturday { get; set; }

        [DataMember(IsRequired = true)]
        public bool Sunday { get; set; }

        /// <summary>
        /// The three apply flags are also independent, so one entry can apply at order creation, at
        /// order close and at item print time together.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool ApplyOnCreateOrder { get; set; }
        
        [DataMember(IsRequired = true)]
        public bool ApplyOnCloseOrder { get; set; }
        
        [DataMember(IsRequired = true)]
        public bool ApplyOnOrderItemPrintTime { get; set; }

        [DataMember(IsRequired = true)]
        public TimeZoneSource TimeZoneSource { get; set; }
        
        /// <summary>
        /// This string is required by the contract whatever TimeZoneSource holds, so callers must
        /// send it even when it is null.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string FixedTimeZoneId { get; set; }
    }
}
