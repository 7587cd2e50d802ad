/*
 * Describes a wallet in the settings snapshot: its id, program type, active flag, program id and
 * an optional custom bonus name. Two older members, Name and IsInteger, are still exposed through
 * the data contract but excluded from MessagePack. The nested formatter writes the five keyed
 * members as a positional array and rebuilds a Wallet from it. When reading, it skips extra
 * elements and leaves missing ones at their defaults.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using MessagePack;
using MessagePack.Formatters;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings
{
   
    [MessagePackObject]
    [DataContract(Name = "Wallet")]
    public class Wallet
    {
        public Wallet()
        {
        }
        /// <summary>
        /// customBonusName is optional and defaults to null.
        /// </summary>
        public Wallet(Guid id, string name, ProgramType programType, bool isActive, Guid programId,
            string customBonusName = null)
        {
            Id = id;
            Name = name;
            ProgramType = programType;
            IsActive = isActive;
            ProgramId = programId;
            
            // IsInteger is derived rather than passed in: it is true only when programType is
            // Product and false for every other type.
            IsInteger = programType == ProgramType.Product;
            CustomBonusName = customBonusName;
        }
        
        [Key(0)]
#pragma warning disable CS0618 // Type or member is obsolete
        [DataMember(Name = "Id")]
#pragma warning restore CS0618 // Type or member is obsolete
        public Guid Id { get; protected set; }
        
        /// <summary>
        /// Excluded from MessagePack, so a wallet read through the formatter has a null Name.
        /// </summary>
        [DataMember(Name = "Name")]
        [Obsolete]
        [IgnoreMember]
        public string Name { get; protected set; }

        /// <summary>
        /// Also excluded from MessagePack, and only the full constructor sets it. A wallet read
        /// through the formatter therefore reports false whatever its ProgramType.
        /// </summary>
        [DataMember(Name = "IsInteger", IsRequired = false)]
        [Obsolete("Replaced with ProgramType in v30")]
        [IgnoreMember]
        public bool IsInteger { get; protected set; }

        [Key(1)]
        [DataMember(Name = "Type", IsRequired = false)]
        public ProgramType ProgramType
        {
            get;
            set;
        }

        [Key(2)]
        [DataMember(Name = "isActive", IsRequired = false)]
        public bool IsActive { get; set; }

        [Key(3)]
        [DataMember(Name = "programId", IsRequired = false)]
        public Guid ProgramId { get; set; }

        [Key(4)]
        [DataMember(Name = "customBonusName", IsRequired = false)]
        public string CustomBonusName
        {
            get;
            set;
        }

        internal sealed class WalletFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.Wallet>
        {
            public void Serialize(
                ref global::MessagePack.MessagePackWriter writer,
                Quarimex.Server.Contracts.Data.Synchronize.Settings.Wallet value,
                global::MessagePack.MessagePackSerializerOptions options)
            {
                // A null wallet is written as nil, which Deserialize turns back into null.
                if(value == null)
                {
                    writer.WriteNil();
                    return;
                }

                var formatterResolver = options.Resolver;
                // Five elements for Keys 0 to 4; Name and IsInteger are not written.
                writer.WriteArrayHeader(5);
                formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(
                    ref writer,
                    value.Id,
                    options);
                formatterResolver.GetFormatterWithVerify<global::jalneLio.Common.Enums.ProgramType>().Serialize(
                    ref writer,
                    value.ProgramType,
                    options);
                // IsActive at index 2 is written as a plain boolean, matching ReadBoolean in
                // Deserialize.
                writer.Write(value.IsActive);
                formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.ProgramId, options);
                formatterResolver.GetFormatterWithVerify<global::System.String>().Serialize(ref writer, value.CustomBonusName, options);
            }

            public Quarimex.Server.Contracts.Data.Synchronize.Settings.Wallet Deserialize(
                ref global::MessagePack.MessagePackReader reader,
                global::MessagePack.MessagePackSerializerOptions options)
            {
                if(reader.TryReadNil())
                {
                    return null;
                }

                // This depth step and the decrement before returning keep nested-depth tracking
                // balanced.
                options.Security.DepthStep(ref reader);
                var formatterResolver = options.Resolver;
                var length = reader.ReadArrayHeader();
                // If the array has fewer than five elements, the parameterless constructor leaves
                // Id and ProgramId as Guid.Empty and CustomBonusName null.
                var result = new Quarimex.Server.Contracts.Data.Synchronize.Settings.Wallet();
                for(int i = 0; i < length; i++)
                {
                    switch(i)
                    {
                        case 0:
                            result.Id =
                                formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(
                                    ref reader,
                                    options);
                            continue;
                        case 1:
                            result.ProgramType =
                                formatterResolver.GetFormatterWithVerify<global::jalneLio.Common.Enums.ProgramType>()
                                                 .Deserialize(
                                                     ref reader,
                                                     options);
                            continue;
                        case 2:
                            result.IsActive = reader.ReadBoolean();
                            continue;
                        case 3:
                            result.ProgramId = formatterResolver.GetFormatterWithVerify<global::System.Guid>()
                                                                .Deserialize(ref reader, options);
                            continue;
                        case 4:
                            result.CustomBonusName = formatterResolver.GetFormatterWithVerify<global::System.String>().Deserialize(
                                ref reader,
                                options);
                            continue;
                        // Elements beyond index 4 are skipped, so the reader ends up positioned
                        // after this wallet.
                        default:
                            reader.Skip();
                            continue;
                    }
                }

                reader.Depth--;
                return result;
            }
        }
    }
}
