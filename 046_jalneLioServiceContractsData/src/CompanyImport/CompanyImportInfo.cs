/*
 * Describes one company import record for transfer: the target company, a source company id, the
 * CRM id, the export server name and the status. It also carries the creation moment, the last
 * receive, import and error moments, the failure count and a deletion flag. An empty constructor
 * allows property-by-property filling. The other constructor sets every property in parameter
 * order.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
// ReSharper disable UnusedMember.Local

namespace jalneLio.Service.Contracts.Data.CompanyImport
{
    [DataContract]
    public class CompanyImportInfo
    {
        public CompanyImportInfo()
        {
        }

        public CompanyImportInfo(Guid id, short companyId, string companyName, short sourceCompanyId, string crmId, DateTimeOffset whenCreated,
            string exportServerName, DateTimeOffset? lastReceiveDate, DateTimeOffset? lastImportDate, CompanyImportStatus status, string lastErrorMessage,
            DateTimeOffset? lastErrorDate, int failCount, bool isDeleted)
        {
            Id = id;
            CompanyId = companyId;
            CompanyName = companyName;
            // SourceCompanyId is a short like CompanyId, so both ids stay within -32768 to 32767.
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

        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        public short CompanyId { get; set; }

        [DataMember(IsRequired = true)]
        public string CompanyName { get; set; }

        [DataMember(IsRequired = true)]
        public short SourceCompanyId { get; set; }

        /// <summary>
        /// CrmId is the only optional member, so an incoming record may omit it and get null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string CrmId { get; set; }

        [DataMember(IsRequired = true)]
        public DateTimeOffset WhenCreated { get; set; }

        [DataMember(IsRequired = true)]
        public string ExportServerName { get; set; }

        /// <summary>
        /// The nullable dates must appear in the data, but each may appear as nil, which
        /// deserializes to null.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTimeOffset? LastReceiveDate { get; set; }

        [DataMember(IsRequired = true)]
        public DateTimeOffset? LastImportDate { get; set; }

        [DataMember(IsRequired = true)]
        public CompanyImportStatus Status { get; set; }

        [DataMember(IsRequired = true)]
        public string LastErrorMessage { get; set; }

        [DataMember(IsRequired = true)]
        public DateTimeOffset? LastErrorDate { get; set; }

        /// <summary>
        /// Unlike in CompanyExportInfo, FailCount here is required, so data without it fails to
        /// deserialize.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int FailCount { get; set; }

        [DataMember(IsRequired = true)]
        public bool IsDeleted { get; set; }
    }
}
