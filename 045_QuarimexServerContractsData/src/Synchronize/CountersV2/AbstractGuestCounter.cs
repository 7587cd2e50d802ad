/*
 * Holds one metric's counter totals for a parent entity across thirteen periods, with a lookup by
 * CounterPeriod and a MessagePack formatter nested inside. The protected constructor fills every
 * value at once, and afterwards the setters are protected, so outside code reads values through
 * the properties or the indexer. The formatter writes the sixteen keyed members as a MessagePack
 * array in key order and reads them back by array position, leaving any missing trailing element
 * at its default. Serialize and Deserialize must stay in step with each other and with the Key
 * attributes, since nothing on the wire names the fields.
 */
using System;
using jalneLio.Common.Enums;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.CountersV2
{
    /// <summary>
    /// The DataContract name and the short member names (peid, at, d, w and so on) are what JSON or
    /// XML payloads carry; they are independent of the MessagePack keys, so changing one set
    /// doesn't affect the other format. None of the DataMembers sets IsRequired, so a DataContract
    /// payload missing a member leaves that property at its default.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "agc")]
    [MessagePackObject(false)]
    public class AbstractGuestCounter
    {
        /// <summary>
        /// Leaves every value at its default (Guid.Empty, zero, DateTime.MinValue); the nested
        /// formatter relies on this constructor and then assigns each property.
        /// </summary>
        public AbstractGuestCounter()
        {
        }

        /// <summary>
        /// Parameters arrive in a different order from the wire keys: updateTime comes third here
        /// but is key 10 on the MessagePack wire, so when adding a value, keep the constructor
        /// order and the Key numbering straight separately.
        /// </summary>
        protected AbstractGuestCounter(
            Guid parentEntityId, 
            CounterMetric metric,
            DateTime updateTime,
            decimal allTimeValue,
            decimal dayValue,
            decimal weekValue,
            decimal monthValue,
            decimal quarterValue,
            decimal yearValue,
            decimal weekBeginValue,
            decimal monthBeginValue,
            decimal custom0Value,
            decimal custom1Value,
            decimal custom2Value,
            decimal custom3Value,
            decimal custom4Value)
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
            Custom0Value = custom0Value;
            Custom1Value = custom1Value;
            Custom2Value = custom2Value;
            Custom3Value = custom3Value;
            Custom4Value = custom4Value;
        }

        /// <summary>
        /// Identifier of the entity the counter belongs to; the derived classes pass a guest id or
        /// a user wallet id here.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "peid")]
        [Key(0)]
        public virtual Guid ParentEntityId { get; protected set; }

        [System.Runtime.Serialization.DataMember(Name = "metric")]
        [Key(1)]
        public virtual CounterMetric Metric { get; protected set; }

        [System.Runtime.Serialization.DataMember(Name = "at")]
        [Key(2)]
        public virtual decimal AllTimeValue { get; protected set; }

        [System.Runtime.Serialization.DataMember(Name = "d")]
        [Key(3)]
        public decimal DayValue { get; protected set; }

        [System.Runtime.Serialization.DataMember(Name = "w")]
        [Key(4)]
        public virtual decimal WeekValue { get; protected set; }

        [System.Runtime.Serialization.DataMember(Name = "m")]
        [Key(5)]
        public virtual decimal MonthValue { get; protected set; }

        [System.Runtime.Serialization.DataMember(Name = "q")]
        [Key(6)]
        public virtual decimal QuarterValue { get; protected set; }

        [System.Runtime.Serialization.DataMember(Name = "y")]
        [Key(7)]
        public virtual decimal YearValue { get; protected set; }
        
        [System.Runtime.Serialization.DataMember(Name = "wb")]
        [Key(8)]
        public virtual decimal WeekBeginValue { get; protected set; }

        [System.Runtime.Serialization.DataMember(Name = "mb")]
        [Key(9)]
        public virtual decimal MonthBeginValue { get; protected set; }

        /// <summary>
        /// Key 10 places UpdateTime between MonthBeginValue and Custom0Value in the MessagePack
        /// array, unlike its position in the constructor.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "ut")]
        [Key(10)]
        public virtual DateTime UpdateTime { get; protected set; }

        /// <summary>
        /// Custom0 to Custom4 occupy keys 11 to 15, so a payload of only eleven elements leaves
        /// them at zero when read by the formatters.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "c0")]
        [Key(11)]
        public virtual decimal Custom0Value  { get; protected set; }

        [System.Runtime.Serialization.DataMember(Name = "c1")]
        [Key(12)]
        public virtual decimal Custom1Value  { get; protected set; }

        [System.Runtime.Serialization.DataMember(Name = "c2")]
        [Key(13)]
        public virtual decimal Custom2Value  { get; protected set; }

        [System.Runtime.Serialization.DataMember(Name = "c3")]
        [Key(14)]
        public virtual decimal Custom3Value  { get; protected set; }

        [System.Runtime.Serialization.DataMember(Name = "c4")]
        [Key(15)]
        public virtual decimal Custom4Value  { get; protected set; }

        /// <summary>
        /// Maps each CounterPeriod to its stored value; for example, this[CounterPeriod.Quarter]
        /// returns QuarterValue. Any enum value not listed, including a number cast to
        /// CounterPeriod, throws ArgumentOutOfRangeException. IgnoreMember keeps this computed
        /// lookup off the MessagePack wire.
        /// </summary>
        [IgnoreMember]
        public virtual decimal this[CounterPeriod period] => period switch
        {
            CounterPeriod.AllTime => AllTimeValue,
            CounterPeriod.Day => DayValue,
            CounterPeriod.Week => WeekValue,
            CounterPeriod.Month => MonthValue,
            CounterPeriod.Quarter => QuarterValue,
            CounterPeriod.Year => YearValue,
            CounterPeriod.WeekBegin => WeekBeginValue,
            CounterPeriod.MonthBegin => MonthBeginValue,
            CounterPeriod.Custom0 => Custom0Value,
            CounterPeriod.Custom1 => Custom1Value,
            CounterPeriod.Custom2 => Custom2Value,
            CounterPeriod.Custom3 => Custom3Value,
            CounterPeriod.Custom4 => Custom4Value,
            _ => throw new ArgumentOutOfRangeException(nameof(period), period, null),
        };

        /// <summary>
        /// Converts AbstractGuestCounter to and from a sixteen-element MessagePack array whose
        /// positions follow the Key attributes. Being nested, it can assign the protected setters
        /// directly.
        /// </summary>
        internal sealed class AbstractGuestCounterFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.AbstractGuestCounter>
        {
            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.AbstractGuestCounter value, global::MessagePack.MessagePackSerializerOptions options)
            {
                // A null counter is written as MessagePack nil, which Deserialize turns back into
                // null.
                if (value == null)
                {
                    writer.WriteNil();
                    return;
                }

                var formatterResolver = options.Resolver;
                // The header promises exactly sixteen elements; adding or removing a write below
                // without changing this count corrupts the stream for whatever follows.
                writer.WriteArrayHeader(16);
                // Writes run in key order 0 to 15, and each position here must match the case of
                // the same number in Deserialize.
                formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.ParentEntityId, options);
                formatterResolver.GetFormatterWithVerify<global::jalneLio.Common.Enums.CounterMetric>().Serialize(ref writer, value.Metric, options);
                formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.AllTimeValue, options);
                formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.DayValue, options);
                formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.WeekValue, options);
                formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.MonthValue, options);
                formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.QuarterValue, options);
                formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.YearValue, options);
                formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.WeekBeginValue, options);
                formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.MonthBeginValue, options);
                formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.UpdateTime, options);
                formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.Custom0Value, options);
                formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.Custom1Value, options);
                formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.Custom2Value, options);
                formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.Custom3Value, options);
                formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.Custom4Value, options);
            }

            public global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.AbstractGuestCounter Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
            {
                // A nil token returns null before DepthStep, so this path needs no depth
                // decrement.
                if (reader.TryReadNil())
                {
                    return null;
                }

                // DepthStep raises the reader's nesting depth and throws if it passes the limit
                // set in the security options; the matching decrement happens just before the
                // result is returned.
                options.Security.DepthStep(ref reader);
                var formatterResolver = options.Resolver;
                // The element count comes from the payload, not from this class, so both shorter
                // and longer arrays are accepted.
                var length = reader.ReadArrayHeader();
                // Each value starts at its default, so positions absent from a short array end up
                // as zero, Guid.Empty or DateTime.MinValue.
                var __ParentEntityId__ = default(global::System.Guid);
                var __Metric__ = default(global::jalneLio.Common.Enums.CounterMetric);
                var __AllTimeValue__ = default(decimal);
                var __DayValue__ = default(decimal);
                var __WeekValue__ = default(decimal);
                var __MonthValue__ = default(decimal);
                var __QuarterValue__ = default(decimal);
                var __YearValue__ = default(decimal);
                var __WeekBeginValue__ = default(decimal);
                var __MonthBeginValue__ = default(decimal);
                var __UpdateTime__ = default(global::System.DateTime);
                var __Custom0Value__ = default(decimal);
                var __Custom1Value__ = default(decimal);
                var __Custom2Value__ = default(decimal);
                var __Custom3Value__ = default(decimal);
                var __Custom4Value__ = default(decimal);

                // Elements are matched by position only. For example, a three-element array fills
                // ParentEntityId, Metric and AllTimeValue and leaves the other thirteen at their
                // defaults, while a seventeen-element array fills all sixteen and skips the last.
                for (var i = 0; i < length; i++)
                {
                    switch (i)
                    {
                        case 0:
                            __ParentEntityId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                            break;
                        case 1:
                            __Metric__ = formatterResolver.GetFormatterWithVerify<global::jalneLio.Common.Enums.CounterMetric>().Deserialize(ref reader, options);
                            break;
                        case 2:
                            __AllTimeValue__ = formatterResolver.GetFormatterWithVerify<decimal>().Deserialize(ref reader, options);
                            break;
                        case 3:
                            __DayValue__ = formatterResolver.GetFormatterWithVerify<decimal>().Deserialize(ref reader, options);
                            break;
                        case 4:
                            __WeekValue__ = formatterResolver.GetFormatterWithVerify<decimal>().Deserialize(ref reader, options);
                            break;
                        case 5:
                            __MonthValue__ = formatterResolver.GetFormatterWithVerify<decimal>().Deserialize(ref reader, options);
                            break;
                        case 6:
                            __QuarterValue__ = formatterResolver.GetFormatterWithVerify<decimal>().Deserialize(ref reader, options);
                            break;
                        case 7:
                            __YearValue__ = formatterResolver.GetFormatterWithVerify<decimal>().Deserialize(ref reader, options);
                            break;
                        case 8:
                            __WeekBeginValue__ = formatterResolver.GetFormatterWithVerify<decimal>().Deserialize(ref reader, options);
                            break;
                        case 9:
                            __MonthBeginValue__ = formatterResolver.GetFormatterWithVerify<decimal>().Deserialize(ref reader, options);
                            break;
                        case 10:
                            __UpdateTime__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                            break;
	                    case 11:
                            __Custom0Value__ = formatterResolver.GetFormatterWithVerify<decimal>().Deserialize(ref reader, options);
                            break;
	                    case 12:
		                    __Custom1Value__ = formatterResolver.GetFormatterWithVerify<decimal>().Deserialize(ref reader, options);
                            break;
	                    case 13:
		                    __Custom2Value__ = formatterResolver.GetFormatterWithVerify<decimal>().Deserialize(ref reader, options);
                            break;
	                    case 14:
		                    __Custom3Value__ = formatterResolver.GetFormatterWithVerify<decimal>().Deserialize(ref reader, options);
                            break;
	                    case 15:
		                    __Custom4Value__ = formatterResolver.GetFormatterWithVerify<decimal>().Deserialize(ref reader, options);
                            break;
                        // Positions past 15 are skipped whole, so a payload with extra trailing
                        // members still reads and the reader stays aligned.
                        default:
                            reader.Skip();
                            break;
                    }
                }

                // The result is always a plain AbstractGuestCounter, whatever subclass was
                // written.
                var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.AbstractGuestCounter();
                ____result.ParentEntityId = __ParentEntityId__;
                ____result.Metric = __Metric__;
                ____result.AllTimeValue = __AllTimeValue__;
                ____result.DayValue = __DayValue__;
                ____result.WeekValue = __WeekValue__;
                ____result.MonthValue = __MonthValue__;
                ____result.QuarterValue = __QuarterValue__;
                ____result.YearValue = __YearValue__;
                ____result.WeekBeginValue = __WeekBeginValue__;
                ____result.MonthBeginValue = __MonthBeginValue__;
                ____result.UpdateTime = __UpdateTime__;
                ____result.Custom0Value = __Custom0Value__;
                ____result.Custom1Value = __Custom1Value__;
                ____result.Custom2Value = __Custom2Value__;
                ____result.Custom3Value = __Custom3Value__;
                ____result.Custom4Value = __Custom4Value__;
        
                // Undoes the DepthStep taken on entry; without it, every counter read would keep
                // counting against the depth limit for the remainder of the read.
                reader.Depth--;
                return ____result;
            }
        }
    }
}
