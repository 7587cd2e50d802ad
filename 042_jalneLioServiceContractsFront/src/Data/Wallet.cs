/*
 * Describes a wallet: id, name, active flag, ProgramType, an optional custom bonus name and an
 * optional program-active flag, serializable as a data contract and as protobuf. The public
 * constructors take either a bare id or the full set of values, and the parameterless one is
 * private.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Front.Data
{
    [DataContract(Name = "Wallet", Namespace = "Brarovo.Card.Presentation.DTO")]
    [ProtoContract]
    public sealed class Wallet
    {
        private Wallet() { }

        /// <summary>
        /// Sets only Id, so Name stays null, IsActive stays false and ProgramType keeps its
        /// default.
        /// </summary>
        public Wallet(Guid id)
        {
            Id = id;
        }

        /// <summary>
        /// customBonusName and isProgramActive default to null, so leaving them out leaves both
        /// members null, which fits their optional status on the wire.
        /// </summary>
        public Wallet(
            Guid id,
            string name,
            bool isActive,
            ProgramType programType,
            string customBonusName = null,
            bool? isProgramActive = default(bool?))
        {
            Id = id;
            Name = name;
            IsActive = isActive;
            ProgramType = programType;
            CustomBonusName = customBonusName;
            IsProgramActive = isProgramActive;
        }

        [DataMember(IsRequired = true, Name = "id")]
        [ProtoMember(1, IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true, Name = "name")]
        [ProtoMember(2, IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true, Name = "isActive")]
        [ProtoMember(3, IsRequired = true)]
        public bool IsActive { get; set; }

        [DataMember(IsRequired = true, Name = "programType")]
        [ProtoMember(4, IsRequired = true)]
        public ProgramType ProgramType { get; set; }

        [DataMember(IsRequired = false, Name = "customBonusName")]
        [ProtoMember(5, IsRequired = false)]
        public string CustomBonusName { get; set; }

        /// <summary>
        /// A nullable bool keeps three states, so null (no value given) stays distinct from false.
        /// </summary>
        [DataMember(IsRequired = false, Name = "isProgramActive")]
        [ProtoMember(6, IsRequired = false)]
        public bool? IsProgramActive { get; set; }

        /// <summary>
        /// ToString leaves out CustomBonusName and IsProgramActive.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Id:{0}, Name:{1}, IsActive:{2}, ProgramType:{3}", Id, Name, IsActive, ProgramType);
        }
    }
}
