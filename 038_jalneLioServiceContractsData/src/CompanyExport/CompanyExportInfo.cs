/*
 * Reports the state of one company export for DataContract and protobuf serializers. It covers the
 * company and its CRM id, status and packet status, the server, retry and failure counters, and
 * the dates of the last confirmation, send and error. The constructor's DateTime and
 * DateTimeOffset arguments are stored as GrpcDateTime and GrpcDateTimeOffset through implicit
 * conversions declared on those types. OrganizationOrNetworkId has a DataMember but no
 * ProtoMember, so it travels only over DataContract.
 */
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.CommonGrpc.Data;
using ProtoBuf;
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.CompanyExport
{
    [ProtoContract]
    [DataContract]
    public class CompanyExportInfo
    {
        public CompanyExportInfo()
        {
        }

        /// <summary>
        /// Parameter order differs from tag order: serverName comes last but is tag 7. Only the
        /// ProtoMember numbers define the protobuf layout.
        /// </summary>
        public CompanyExportInfo(Guid companyExportId, Guid? organizationOrNetworkId, short companyId, string companyName, string crmId, CompanyExportStatus status, DateTime whenCreated, int checkTryCount, int failCount,
            int sendTryCount, DateTimeOffset? lastConfirmedDate, DateTimeOffset? lastSendDate, DateTimeOffset? lastErrorDate, string lastErrorMessage, CompanyExportPacketStatus packetStatus, string serverName)
        {
            Id = companyExportId;
            OrganizationOrNetworkId = organizationOrNetworkId;
            CompanyId = companyId;
            CompanyName = companyName;
            CrmId = crmId;
            Status = status;
            WhenCreated = whenCreated;
            ServerName = serverName;
            CheckTryCount = checkTryCount;
            FailCount = failCount;
            SendTryCount = sendTryCount;
            LastConfirmedDate = lastConfirmedDate;
            LastSendDate = lastSendDate;
            LastErrorDate = lastErrorDate;
            LastErrorMessage = lastErrorMessage;
            PacketStatus = packetStatus;
        }

        [ProtoMember(1, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Optional on DataContract and absent from the protobuf message, so protobuf peers never
        /// receive it.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid? OrganizationOrNetworkId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public short CompanyId { get; set; }

        [ProtoMember(3, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public string CompanyName { get; set; }

        [ProtoMember(4, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public string CrmId { get; set; }

        [ProtoMember(5, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public CompanyExportStatus Status { get; set; }

        /// <summary>
        /// Unlike the other dates this is a GrpcDateTime fed from a DateTime, which has no offset
        /// to carry.
        /// </summary>
        [ProtoMember(6, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public GrpcDateTime WhenCreated { get; set; }

        [ProtoMember(7, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public string ServerName { get; set; }

        /// <summary>
        /// The three counters are optional, so protobuf-net omits them when they are 0 and the
        /// reader gets 0 back.
        /// </summary>
        [ProtoMember(8, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public int CheckTryCount { get; set; }

        [ProtoMember(9, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public int FailCount { get; set; }

        [ProtoMember(10, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public int SendTryCount { get; set; }

        /// <summary>
        /// Fed from a nullable DateTimeOffset in the constructor, as are LastSendDate and
        /// LastErrorDate. What a null becomes is decided by the conversion on GrpcDateTimeOffset.
        /// </summary>
        [ProtoMember(11, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public GrpcDateTimeOffset LastConfirmedDate { get; set; }

        [ProtoMember(12, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public GrpcDateTimeOffset LastSendDate { get; set; }

        [ProtoMember(13, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public GrpcDateTimeOffset LastErrorDate { get; set; }

        [ProtoMember(14, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public string LastErrorMessage { get; set; }

        [ProtoMember(15, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public CompanyExportPacketStatus PacketStatus { get; set; }

    }
}
