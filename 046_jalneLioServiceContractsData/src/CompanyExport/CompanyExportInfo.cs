/*
 * Describes one company export record for transfer: the company, its CRM id, the export and packet
 * statuses, the creation time and a server name. It also carries the retry and failure counters
 * and the last confirm, send and error moments. The empty constructor lets a caller fill
 * properties one by one. The long constructor sets every property at once.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Data.CompanyExport
{
    [DataContract]
    public class CompanyExportInfo
    {
        public CompanyExportInfo()
        {
        }

        public CompanyExportInfo(
            Guid companyExportId,
            short companyId,
            string companyName,
            string crmId,
            CompanyExportStatus status,
            DateTime whenCreated,
            int checkTryCount,
            int failCount,
            int sendTryCount,
            DateTimeOffset? lastConfirmedDate,
            DateTimeOffset? lastSendDate,
            DateTimeOffset? lastErrorDate,
            string lastErrorMessage,
            CompanyExportPacketStatus packetStatus,
            string serverName)
        {
            // The companyExportId argument is stored as Id, and serverName, though the last
            // parameter, is assigned seventh.
            Id = companyExportId;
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

        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        public short CompanyId { get; set; }

        [DataMember(IsRequired = true)]
        public string CompanyName { get; set; }

        [DataMember(IsRequired = false)]
        public string CrmId { get; set; }

        [DataMember(IsRequired = true)]
        public CompanyExportStatus Status { get; set; }

        /// <summary>
        /// WhenCreated is a plain DateTime with no offset, unlike the DateTimeOffset values below
        /// and CompanyImportInfo.WhenCreated.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTime WhenCreated { get; set; }

        [DataMember(IsRequired = true)]
        public string ServerName { get; set; }

        /// <summary>
        /// The three counters are optional on the wire, so a missing one deserializes as 0.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int CheckTryCount { get; set; }

        [DataMember(IsRequired = false)]
        public int FailCount { get; set; }

        [DataMember(IsRequired = false)]
        public int SendTryCount { get; set; }

        /// <summary>
        /// IsRequired on a nullable date means the element must be present, not that it has a
        /// value: null is written and read back as nil.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTimeOffset? LastConfirmedDate { get; set; }

        [DataMember(IsRequired = true)]
        public DateTimeOffset? LastSendDate { get; set; }

        [DataMember(IsRequired = true)]
        public DateTimeOffset? LastErrorDate { get; set; }

        [DataMember(IsRequired = true)]
        public string LastErrorMessage { get; set; }

        [DataMember(IsRequired = true)]
        public CompanyExportPacketStatus PacketStatus { get; set; }
    }
}
