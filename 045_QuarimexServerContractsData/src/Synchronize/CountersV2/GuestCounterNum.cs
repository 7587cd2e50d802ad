/*
 * Concrete guest counter that adds no members of its own to AbstractGuestCounter; it differs only
 * in its DataContract name and in carrying its own nested MessagePack formatter. The public
 * constructor forwards all sixteen values to the base, with the guest id becoming the parent
 * entity id. Its formatter writes and reads the same sixteen-element array as the base formatter,
 * with the same positions, so a payload from either can be read by the other. The only difference
 * is which type Deserialize constructs.
 */
using System;
using jalneLio.Common.Enums;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.CountersV2
{
    /// <summary>
    /// The DataContract name gcn distinguishes this type from the base's agc in JSON or XML
    /// payloads; members and their names are inherited unchanged.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "gcn")]
    [MessagePackObject(false)]
    public class GuestCounterNum : AbstractGuestCounter
    {
        /// <summary>
        /// Used by the nested formatter, which creates an empty instance and then assigns each
        /// property.
        /// </summary>
        public GuestCounterNum() : base()
        {
        }

        /// <summary>
        /// The guest id becomes ParentEntityId; the remaining arguments pass through in the same
        /// order the base constructor takes them, with updateTime third.
        /// </summary>
        public GuestCounterNum(
            Guid mainServerGuestId, 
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
                : base(
                    mainServerGuestId, 
                    metric,
                    updateTime,
                    allTimeValue,
                    dayValue,
                    weekValue,
                    monthValue,
                    quarterValue,
                    yearValue,
                    weekBeginValue,
                    monthBeginValue,
                    custom0Value,
                    custom1Value,
                    custom2Value,
                    custom3Value,
                    custom4Value)
        {
        }

        /// <summary>
        /// Mirrors AbstractGuestCounterFormatter position for position but returns a
        /// GuestCounterNum; any change to keys or order in the base class must be repeated here and
        /// in the UserWalletCounterNum formatter.
        /// </summary>
        internal sealed class GuestCounterNumFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.GuestCounterNum>
        {
            /// <summary>
            /// Every property is written even when it is zero, so no position is ever omitted from
            /// the array.
            /// </summary>
            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.GuestCounterNum value, global::MessagePack.MessagePackSerializerOptions options)
            {
                // Null becomes MessagePack nil, matched by the TryReadNil check in Deserialize.
                if (value == null)
                {
                    writer.WriteNil();
                    return;
                }

                var formatterResolver = options.Resolver;
                // Sixteen must equal the number of Serialize calls that follow; a mismatch shifts
                // every later element in the stream.
                writer.WriteArrayHeader(16);
                // Order follows the Key attributes 0 to 15, so UpdateTime is written eleventh,
                // after MonthBeginValue.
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

            /// <summary>
            /// A nil token returns null before the depth counter is touched.
            /// </summary>
            public global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.GuestCounterNum Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
            {
                if (reader.TryReadNil())
                {
                    return null;
                }

                // Increments the reader's depth and throws once the configured maximum is passed;
                // the decrement before the return keeps the count balanced.
                options.Security.DepthStep(ref reader);
                var formatterResolver = options.Resolver;
                // The array length is taken from the payload, and each case below runs only if the
                // array reaches that position.
                var length = reader.ReadArrayHeader();
                // Defaults are kept for every position the payload doesn't reach: zero, Guid.Empty
                // or DateTime.MinValue.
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

                // Example: an eleven-element array ending with UpdateTime fills keys 0 to 10 and
                // leaves Custom0Value to Custom4Value at zero.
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
                        // Elements beyond position 15 are read past without being stored, keeping
                        // the reader aligned for whatever follows the array.
                        default:
                            reader.Skip();
                            break;
                    }
                }

                // Assignments go through the protected setters, which the nested formatter can
                // reach; the instance is built only after the whole array is read, so a throw
                // partway through yields no object.
                var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.GuestCounterNum();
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
        
                // Restores the depth raised by DepthStep, so sibling values in an enclosing
                // structure are measured from the right level.
                reader.Depth--;
                return ____result;
            }
        }
    }
}
