/*
 * Reports the state of one company import for DataContract and protobuf serializers. It covers the
 * local and source company ids, CRM id, exporting server, status, failure count and deletion flag.
 * It also holds the creation, receive, import and error dates. Every date is stored as
 * GrpcDateTimeOffset, and the constructor converts its DateTimeOffset and nullable DateTimeOffset
 * arguments through implicit conversions on that type. Unlike CompanyExportInfo, FailCount is
 * required, so a zero count is still written on the protobuf wire.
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
    public class CompanyImportInfo
    {

        [ProtoMember(1, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        [ProtoMember(2, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public short CompanyId { get; set; }

        [ProtoMember(3, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public string CompanyName { get; set; }

        /// <summary>
        /// SourceCompanyId is kept apart from CompanyId. Both are short, so ids above 32767 cannot
        /// be represented.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public short SourceCompanyId { get; set; }

        /// <summary>
        /// CrmId is the only optional member, and protobuf-net omits it when it is null.
        /// </summary>
        [ProtoMember(5, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public string CrmId { get; set; }

        [ProtoMember(6, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public GrpcDateTimeOffset WhenCreated { get; set; }

        [ProtoMember(7, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public string ExportServerName { get; set; }

        /// <summary>
        /// Fed from a nullable argument in the constructor, as is LastErrorDate. A null is handled
        /// by the GrpcDateTimeOffset conversion.
        /// </summary>
        [ProtoMember(8, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public GrpcDateTimeOffset LastReceiveDate { get; set; }

        [ProtoMember(9, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public GrpcDateTimeOffset LastImportDate { get; set; }

        [ProtoMember(10, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public CompanyImportStatus Status { get; set; }

        [ProtoMember(11, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public string LastErrorMessage { get; set; }

        [ProtoMember(12, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public GrpcDateTimeOffset LastErrorDate { get; set; }

        [ProtoMember(13, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public int FailCount { get; set; }

        [ProtoMember(14, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public bool IsDeleted { get; set; }


        /// <summary>
        /// Leaves every member at its default, for serializers and for callers that set properties
        /// one by one.
        /// </summary>
        public CompanyImportInfo()
        {
        }

        public CompanyImportInfo(Guid id, short companyId, string companyName, short sourceCompanyId, string crmId, DateTimeOffset whenCreated, string exportServerName, DateTimeOffset? lastReceiveDate, DateTimeOffset? lastImportDate, CompanyImportStatus status, string lastErrorMessage, DateTimeOffset? lastErrorDate, int failCount, bool isDeleted)
        {
            Id = id;
            CompanyId = companyId;
            CompanyName = companyName;
            SourceCompanyId = sourceCompanyId;
            CrmId = crmId;
            WhenCreated = whenCreated;
            ExportServerName = exportServerName;
            LastReceiveDate = lastReceiveDate;
            LastImportDate = lastImportDate;
            Status = status;
            LastErrorMessage = lastErrorMessage;
            LastErrorDate = lastErrorDate;
            FailCount = failCount;
            IsDeleted = isDeleted;
        }
    }
}
