/*
 * User wallet counter: a GuestCounterNum whose parent entity id is a user wallet id, with a
 * constructor that takes only the eleven standard values and zeroes the five custom ones. The
 * parameterless constructor serves DataContractSerializer and is also what the nested formatter
 * uses before assigning properties. The formatter uses the same sixteen-element MessagePack layout
 * as GuestCounterNum and AbstractGuestCounter, so the custom values still travel on the wire, and
 * reading always yields a UserWalletCounterNum.
 */
using System;
using jalneLio.Common.Enums;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.CountersV2
{
    /// <summary>
    /// uwcn is the DataContract name seen in JSON or XML payloads; the Counters namespace holds a
    /// separate class of the same name under the contract name userWalletCounterNum, so the two
    /// don't collide.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "uwcn")]
    [MessagePackObject(false)]
    public class UserWalletCounterNum : GuestCounterNum 
    {
        //needed by biz DataContractSerializer deserialization
        public UserWalletCounterNum()
        {
        }

        /// <summary>
        /// Passes 0 for Custom0Value to Custom4Value, so an instance built here reports zero for
        /// any Custom period through the indexer; for example, this[CounterPeriod.Custom2] returns
        /// 0. Outside code can't change them afterwards because the setters are protected, but a
        /// payload read by the formatter can still bring non-zero values.
        /// </summary>
        public UserWalletCounterNum(
            Guid userWalletId, 
            CounterMetric metric,
            DateTime updateTime,
            decimal allTimeValue,
            decimal dayValue,
            decimal weekValue,
            decimal monthValue,
            decimal quarterValue,
            decimal yearValue,
            decimal weekBeginValue,
            decimal monthBeginValue) 
                : base(
                    userWalletId, 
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
                    0,
                    0,
                    0,
                    0,
                    0)
        {
        }

        /// <summary>
        /// Repeats the layout of the base formatter position for position and returns a
        /// UserWalletCounterNum.
        /// </summary>
        internal sealed class UserWalletCounterNumFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.UserWalletCounterNum>
        {
            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.UserWalletCounterNum value, global::MessagePack.MessagePackSerializerOptions options)
            {
                // Null is written as nil and read back as null by Deserialize.
                if (value == null)
                {
                    writer.WriteNil();
                    return;
                }

                var formatterResolver = options.Resolver;
                // All sixteen positions are written, custom ones included, so a payload from here
                // is readable by the GuestCounterNum and AbstractGuestCounter formatters as well.
                writer.WriteArrayHeader(16);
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
                // Custom values are written even when the eleven-value constructor set them to
                // zero, keeping the array length fixed at sixteen.
                formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.Custom0Value, options);
                formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.Custom1Value, options);
                formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.Custom2Value, options);
                formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.Custom3Value, options);
                formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.Custom4Value, options);
            }

            public global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.UserWalletCounterNum Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
            {
                // A nil token short-circuits before DepthStep, so no depth decrement is needed on
                // this path.
                if (reader.TryReadNil())
                {
                    return null;
                }

                // Raises the nesting depth, throwing when the security options' limit is exceeded;
                // it is balanced by the decrement before the return.
                options.Security.DepthStep(ref reader);
                var formatterResolver = options.Resolver;
                // Length is taken from the payload rather than assumed to be sixteen.
                var length = reader.ReadArrayHeader();
                // Every value starts at its default, so positions missing from a short array stay
                // zero, Guid.Empty or DateTime.MinValue.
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

                // Values are matched purely by position: with a twelve-element array, position 11
                // fills Custom0Value, and Custom1Value to Custom4Value stay zero.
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
                        // Extra positions past 15 are skipped, letting a longer array still be
                        // read.
                        default:
                            reader.Skip();
                            break;
                    }
                }

                // Built through the parameterless constructor and filled through protected setters
                // that the nested formatter can reach; nothing is created if a read above throws.
                var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.UserWalletCounterNum();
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
                // Custom values read here replace the zeros the eleven-value constructor would
                // have set, so a round trip keeps whatever the writer sent.
                ____result.Custom0Value = __Custom0Value__;
                ____result.Custom1Value = __Custom1Value__;
                ____result.Custom2Value = __Custom2Value__;
                ____result.Custom3Value = __Custom3Value__;
                ____result.Custom4Value = __Custom4Value__;
        
                // Returns the reader's depth to where it was before DepthStep.
                reader.Depth--;
                return ____result;
            }
        }
    }
}
