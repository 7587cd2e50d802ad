/*
 * Base of the second counter format: one object holds a metric's values for every period at once
 * (all time, day, week, month, quarter, year, week-begin and month-begin) for one parent entity,
 * with an update time. Short data contract names and MessagePack keys 0 to 10 define the wire
 * form, and the indexer returns one period's value by CounterPeriod. The full constructor is
 * protected, so filled instances are built through subclasses such as GuestCounterNum or by
 * deserialization.
 */
using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.Counters;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.CountersV2
{
    [DataContract(Name = "agc")]
    [MessagePackObject]
    public class AbstractGuestCounter
    {
        public AbstractGuestCounter()
        {
        }

        protected AbstractGuestCounter(Guid parentEntityId, CounterMetric metric, DateTime updateTime,
            decimal allTimeValue, decimal dayValue, decimal weekValue, decimal monthValue, decimal quarterValue,
            decimal yearValue, decimal weekBeginValue, decimal monthBeginValue)
        {
            ParentEntityId = parentEntityId;
            Metric = metric;
            UpdateTime = updateTime;

            AllTimeValue = allTimeValue;
            DayValue = dayValue;
            WeekValue = weekValue;
            MonthValue = monthValue;
            QuarterValue = quarterValue;
            YearValue = yearValue;
            WeekBeginValue = weekBeginValue;
            MonthBeginValue = monthBeginValue;
        }

        [DataMember(Name = "peid")]
        [MessagePack.Key(0)]
        public virtual Guid ParentEntityId { get; protected set; }

        [DataMember(Name = "metric")]
        [MessagePack.Key(1)]
        public virtual CounterMetric Metric { get; protected set; }

        [DataMember(Name = "at")]
        [MessagePack.Key(2)]
        public virtual decimal AllTimeValue { get; protected set; }

        [DataMember(Name = "d")]
        [MessagePack.Key(3)]
        public decimal DayValue { get; protected set; }

        [DataMember(Name = "w")]
        [MessagePack.Key(4)]
        public virtual decimal WeekValue { get; protected set; }

        [DataMember(Name = "m")]
        [MessagePack.Key(5)]
        public virtual decimal MonthValue { get; protected set; }

        [DataMember(Name = "q")]
        [MessagePack.Key(6)]
        public virtual decimal QuarterValue { get; protected set; }

        [DataMember(Name = "y")]
        [MessagePack.Key(7)]
        public virtual decimal YearValue { get; protected set; }

        [DataMember(Name = "wb")]
        [MessagePack.Key(8)]
        public virtual decimal WeekBeginValue { get; protected set; }

        [DataMember(Name = "mb")]
        [MessagePack.Key(9)]
        public virtual decimal MonthBeginValue { get; protected set; }

        [DataMember(Name = "ut")]
        [MessagePack.Key(10)]
        public virtual DateTime UpdateTime { get; protected set; }

        [IgnoreMember]
        public virtual decimal this[CounterPeriod period]
        {
            get
            {
                // Each case reads the stored property, so overrides of those virtual properties
                // also change what this returns.
                switch (period)
                {
                    case CounterPeriod.AllTime:
                        return AllTimeValue;
                    case CounterPeriod.Day:
                        return DayValue;
                    case CounterPeriod.Week:
                        return WeekValue;
                    case CounterPeriod.Month:
                        return MonthValue;
                    case CounterPeriod.Quarter:
                        return QuarterValue;
                    case CounterPeriod.Year:
                        return YearValue;
                    case CounterPeriod.WeekBegin:
                        return WeekBeginValue;
                    case CounterPeriod.MonthBegin:
                        return MonthBeginValue;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(period), period, null);
                }
            }
        }
    }
}
