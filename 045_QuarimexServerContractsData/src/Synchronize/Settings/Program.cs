/*
 * Describes a program record with activity flags, a service period, notification options and a
 * refill type, and serializes it to MessagePack through a nested hand-written formatter. Serialize
 * always writes 15 values in key order, including the two obsolete welcome bonus fields, so every
 * position from 0 to 14 keeps its meaning. Deserialize starts from the parameterless constructor
 * and assigns positions one by one up to the received array length, skipping anything beyond
 * position 14. The DataContract form leaves every member optional.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using MessagePack;
using MessagePack.Formatters;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings {

    [MessagePackObject()]
    [DataContract(Name = "program")]
    public sealed class Program {
      
        /// <summary>
        /// Setters are protected, so outside code sets these values only through the full
        /// constructor or deserialization. The nested formatter can reach them because nested types
        /// see the containing type's members.
        /// </summary>
        [Key(0)]
        [DataMember(Name = "id")]
        public Guid Id { get; protected set; }

        [Key(1)]
        [DataMember(Name = "isActive")]
        public bool IsActive { get; protected set; }

        [Key(2)]
        [DataMember(Name = "isSendSms")]
        public bool IsSendSms { get; protected set; }

        [Key(3)]
        [DataMember(Name = "name")]
        public string Name { get; protected set; }

        [Key(4)]
        [DataMember(Name = "serviceFrom")]
        public DateTime ServiceFrom { get; protected set; }

        [Key(5)]
        [DataMember(Name = "serviceTo")]
        public DateTime? ServiceTo { get; protected set; }

        [Key(6)]
        [DataMember(Name = "comment")]
        public string Comment { get; protected set; }

        [Key(7)]
        [DataMember(Name = "programType")]
        public ProgramType ProgramType { get; protected set; }

        /// <summary>
        /// Kept at key 8, with WelcomeBonusSum at key 9, so the array positions after them do not
        /// shift. The full constructor never sets either, so instances built with it carry false
        /// and zero.
        /// </summary>
        [Key(8)]
        [DataMember(Name = "hasWelcomeBonus")]
        [Obsolete(WelcomeBonusObsoleteMessage)]
        public bool HasWelcomeBonus { get; protected set; }

        [Key(9)]
        [DataMember(Name = "welcomeBonusSum")]
        [Obsolete(WelcomeBonusObsoleteMessage)]
        public decimal WelcomeBonusSum { get; protected set; }

        [Key(10)]
        [DataMember(Name = "isExchangeRateEnabled")]
        public bool IsExchangeRateEnabled { get; protected set; }

        [Key(11)]
        [DataMember(Name = "isSendPush")]
        public bool IsSendPush { get; protected set; }

        [Key(12)]
        [DataMember(Name = "pushEndpointId")]
        public Guid? PushEndpointId { get; protected set; }
        
        [Key(13)]
        [DataMember(Name = "refillType")]
        public RefillType RefillType { get; protected set; }
        
        /// <summary>
        /// Its DataContract name keeps this capitalized spelling, unlike the camel-case names of
        /// the other members, so payloads in that form must use it exactly.
        /// </summary>
        [Key(14)]
        [DataMember(Name = "WalletNotificationType", IsRequired = false)]
        public WalletNotificationType? WalletNotificationType { get; protected set; } 

        /// <summary>
        /// Shared text for both Obsolete attributes, so compiler warnings on any use of the welcome
        /// bonus members carry the same message.
        /// </summary>
        private const string WelcomeBonusObsoleteMessage = "Welcome bonus now is the part of marketing campaigns.";

        /// <summary>
        /// Takes a non-nullable walletNotificationType and stores it in the nullable property, so
        /// instances built here always have a value. Null appears only through the parameterless
        /// constructor or deserialization.
        /// </summary>
        public Program(Guid id, bool isActive, bool isSendSms, string name, DateTime serviceFrom, DateTime? serviceTo, string comment, ProgramType programType,
                       bool isExchangeRateEnabled, bool isSendPush, Guid? pushEndpointId, RefillType refillType, WalletNotificationType walletNotificationType) {
            Id = id;
            IsActive = isActive;
            IsSendSms = isSendSms;
            IsSendPush = isSendPush;
            PushEndpointId = pushEndpointId;
            Name = name;
            ServiceFrom = serviceFrom;
            ServiceTo = serviceTo;
            Comment = comment;
            ProgramType = programType;
            IsExchangeRateEnabled = isExchangeRateEnabled;
            RefillType = refillType;
            WalletNotificationType = walletNotificationType;
        }

        /// <summary>
        /// Used by the formatter's Deserialize, which fills the properties after construction.
        /// </summary>
        public Program() {
        }

        /// <summary>
        /// Maps the class to a 15-element MessagePack array by key index. Adding a property means
        /// extending both methods and the header count together.
        /// </summary>
        internal sealed class ProgramFormatter : IMessagePackFormatter<Program> {

#pragma warning disable 618
            /// <summary>
            /// Warning 618 is disabled around both methods because they read and write the obsolete
            /// welcome bonus properties. The restore after Deserialize limits the suppression to
            /// these methods.
            /// </summary>
            public void Serialize(ref MessagePackWriter writer, Program value, MessagePackSerializerOptions options) {
                if (value == null) {
                    writer.WriteNil();
                    return;
                }

                IFormatterResolver resolver = options.Resolver;
                // The count must match the 15 writes below, and the two obsolete values at
                // positions 8 and 9 are still written.
                writer.WriteArrayHeader(15);
                resolver.GetFormatterWithVerify<Guid>().Serialize(ref writer, value.Id, options);
                writer.Write(value.IsActive);
                writer.Write(value.IsSendSms);
                resolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                resolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.ServiceFrom, options);
                // The nullable formatters write nil when ServiceTo, PushEndpointId or
                // WalletNotificationType has no value, and read nil back as null.
                resolver.GetFormatterWithVerify<DateTime?>().Serialize(ref writer, value.ServiceTo, options);
                resolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Comment, options);
                resolver.GetFormatterWithVerify<ProgramType>().Serialize(ref writer, value.ProgramType, options);
                writer.Write(value.HasWelcomeBonus);
                resolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.WelcomeBonusSum, options);
                writer.Write(value.IsExchangeRateEnabled);
                writer.Write(value.IsSendPush);
                resolver.GetFormatterWithVerify<Guid?>().Serialize(ref writer, value.PushEndpointId, options);
                resolver.GetFormatterWithVerify<RefillType>().Serialize(ref writer, value.RefillType, options);
                resolver.GetFormatterWithVerify<WalletNotificationType?>().Serialize(ref writer, value.WalletNotificationType, options);
            }

            public Program Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options) {
                if (reader.TryReadNil()) {
                    return null;
                }

                options.Security.DepthStep(ref reader);
                IFormatterResolver resolver = options.Resolver;
                // Positions are filled only up to the received length. A 14-element array leaves
                // WalletNotificationType null. A 10-element array also leaves IsSendPush false,
                // PushEndpointId null and RefillType at its default.
                int length = reader.ReadArrayHeader();
                var result = new Program();
                for (int index = 0; index < length; index++) {
                    switch (index) {
                        case 0:
                            result.Id = resolver.GetFormatterWithVerify<Guid>().Deserialize(ref reader, options);
                            break;
                        case 1:
                            result.IsActive = reader.ReadBoolean();
                            break;
                        case 2:
                            result.IsSendSms = reader.ReadBoolean();
                            break;
                        case 3:
                            result.Name = resolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            break;
                        case 4:
                            result.ServiceFrom = resolver.GetFormatterWithVerify<DateTime>().Deserialize(ref reader, options);
                            break;
                        case 5:
                            result.ServiceTo = resolver.GetFormatterWithVerify<DateTime?>().Deserialize(ref reader, options);
                            break;
                        case 6:
                            result.Comment = resolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            break;
                        case 7:
                            result.ProgramType = resolver.GetFormatterWithVerify<ProgramType>().Deserialize(ref reader, options);
                            break;
                        case 8:
                            result.HasWelcomeBonus = reader.ReadBoolean();
                            break;
                        case 9:
                            result.WelcomeBonusSum = resolver.GetFormatterWithVerify<decimal>().Deserialize(ref reader, options);
                            break;
                        case 10:
                            result.IsExchangeRateEnabled = reader.ReadBoolean();
                            break;
                        case 11:
                            result.IsSendPush = reader.ReadBoolean();
                            break;
                        case 12:
                            result.PushEndpointId = resolver.GetFormatterWithVerify<Guid?>().Deserialize(ref reader, options);
                            break;
                        case 13:
                            result.RefillType = resolver.GetFormatterWithVerify<RefillType>().Deserialize(ref reader, options);
                            break;
                        case 14:
                            result.WalletNotificationType = resolver.GetFormatterWithVerify<WalletNotificationType?>().Deserialize(ref reader, options);
                            break;
                        // Skips values past position 14 so the reader stays aligned on the next
                        // value.
                        default:
                            reader.Skip();
                            break;
                    }
                }

                // Balances the DepthStep taken before the array header was read.
                reader.Depth--;
                return result;
            }
#pragma warning restore 618
        }
    }
}
