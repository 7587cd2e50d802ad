/*
 * Describes one certificate for both DataContract serializers and protobuf-net. Every public
 * property carries attributes for both, except the three dates. Those dates are stored in private
 * GrpcDateTimeOffset fields that only protobuf sees (tags 19–21). The public DateTimeOffset
 * properties are the ones DataContract sees, so each serializer reaches the same value through a
 * different member. The constructor fills the identity, parties, amounts and issue date.
 * ServiceSum, the activation and block data, IsDeleted and IsReadonly are set afterwards through
 * their setters.
 */
using System;

using ProtoBuf;
using System.Runtime.Serialization;

using jalneLio.Service.Contracts.CommonGrpc.Data;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Data.Certificates
{
    [ProtoContract]
    [DataContract]
    public class CertificateInfo
    {
        /// <summary>
        /// Protobuf-only storage for IssueDate. IgnoreDataMember keeps it out of the DataContract,
        /// so the date is not emitted twice. Assigning a DateTimeOffset here relies on an implicit
        /// conversion declared on GrpcDateTimeOffset.
        /// </summary>
        [IgnoreDataMember]
        [ProtoMember(19, IsRequired = true)]
        private GrpcDateTimeOffset issueDate; //за совместимость со старыми клиентами

        /// <summary>
        /// Same pattern for ActivationDate, converted to and from a nullable DateTimeOffset.
        /// </summary>
        [IgnoreDataMember]
        [ProtoMember(20, IsRequired = true)]
        private GrpcDateTimeOffset activationDate; //за совместимость со старыми клиентами

        /// <summary>
        /// Same pattern for BlockDate.
        /// </summary>
        [IgnoreDataMember]
        [ProtoMember(21, IsRequired = true)]
        private GrpcDateTimeOffset blockDate; //за совместимость со старыми клиентами

        /// <summary>
        /// Keeps outside code on the full constructor while still giving reflection-based
        /// serializers a parameterless one.
        /// </summary>
        private CertificateInfo() { }

        /// <summary>
        /// Arguments map one to one onto properties. Their order does not follow the protobuf tag
        /// order, so reordering parameters never changes the wire format, but changing a
        /// ProtoMember number does.
        /// </summary>
        public CertificateInfo(System.Guid id, System.Guid emitentId, CertificateCounteragentType counteragentType, string counteragentTypeName, System.Guid? counteragentId,
            string counteragentName, System.Guid? guestId, string guestName, CertificateType certificateType, string certificateTypeName,
            decimal nominal, decimal balance, string number, string series, CertificateStatus status, string statusName, int lifeTimeDays, System.DateTimeOffset issueDate)
        {
            this.Id = id;
            this.EmitentId = emitentId;
            this.CounteragentType = counteragentType;
            this.CounteragentTypeName = counteragentTypeName;
            this.CounteragentId = counteragentId;
            this.CounteragentName = counteragentName;
            this.GuestId = guestId;
            this.GuestName = guestName;
            this.CertificateType = certificateType;
            this.CertificateTypeName = certificateTypeName;
            this.Nominal = nominal;
            this.Balance = balance;
            this.Number = number;
            this.Series = series;
            this.Status = status;
            this.StatusName = statusName;
            this.LifeTimeDays = lifeTimeDays;
            this.IssueDate = issueDate;
        }

        /// <summary>
        /// Tag numbers 1–24 are the wire identity of each field, and renumbering or reusing one
        /// breaks peers built against the old numbers. IsRequired makes protobuf-net write the
        /// value even when it is a default such as Guid.Empty. It also makes DataContract
        /// deserialization fail when the member is missing.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public System.Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public System.Guid EmitentId { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public CertificateCounteragentType CounteragentType { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public string CounteragentTypeName { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(5, IsRequired = true)]
        public System.Guid? CounteragentId { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(6, IsRequired = true)]
        public string CounteragentName { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(7, IsRequired = true)]
        public System.Guid? GuestId { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(8, IsRequired = true)]
        public string GuestName { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(9, IsRequired = true)]
        public CertificateType CertificateType { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(10, IsRequired = true)]
        public string CertificateTypeName { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(11, IsRequired = true)]
        public CertificateStatus Status { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(12, IsRequired = true)]
        public string StatusName { get; set; }

        /// <summary>
        /// Series is the only optional text among the identifying fields, so a null series is
        /// accepted on both wires.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ProtoMember(13, IsRequired = false)]
        public string Series { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(14, IsRequired = true)]
        public string Number { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(15, IsRequired = true)]
        public decimal Nominal { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(16, IsRequired = true)]
        public decimal Balance { get; set; }

        /// <summary>
        /// Not a constructor argument, so it stays 0 unless set.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(17, IsRequired = true)]
        public decimal ServiceSum { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(18, IsRequired = true)]
        public int LifeTimeDays { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoIgnore]
        public System.DateTimeOffset IssueDate
        {
            // A null backing field reads as GrpcDateTimeOffset.Default converted to
            // DateTimeOffset, so this non-nullable property still yields a value.
            get => this.issueDate ?? GrpcDateTimeOffset.Default;
            set => this.issueDate = value;
        }

        [DataMember(IsRequired = false)]
        [ProtoIgnore]
        public System.DateTimeOffset? ActivationDate
        {
            // Unlike IssueDate there is no Default fallback. The result is nullable, and what an
            // absent field turns into is decided by the conversion on GrpcDateTimeOffset.
            get => this.activationDate;
            set => this.activationDate = value;
        }

        [DataMember(IsRequired = false)]
        [ProtoIgnore]
        public System.DateTimeOffset? BlockDate
        {
            get => this.blockDate;
            set => this.blockDate = value;
        }

        /// <summary>
        /// BlockReason and the two flags below are plain auto-properties. IsReadonly has no
        /// IsRequired, so protobuf-net omits it when false and the reader gets false back.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ProtoMember(22, IsRequired = false)]
        public string BlockReason { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(23, IsRequired = true)]
        public bool IsDeleted { get; set; }

        [DataMember]
        [ProtoMember(24)]
        public bool IsReadonly { get; set; }

    }
}
