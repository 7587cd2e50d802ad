/*
 * Reports one company scheduled for deletion, for DataContract and protobuf serializers. It holds
 * the identity, status and its display name, notification status, and the CRM id and reason. It
 * also holds the creation, last status change, last error and planned deletion dates, and whether
 * the process can be cancelled or resumed. Dates are stored as GrpcDateTimeOffset, converted from
 * the constructor's DateTimeOffset arguments. OrganizationOrNetworkId carries neither attribute,
 * so neither serializer sends it, and the constructor does not set it.
 */
using jalneLio.Common.Enums.CompanyToDelete;
using jalneLio.Service.Contracts.CommonGrpc.Data;
using ProtoBuf;
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.CompanyToDelete
{
    [ProtoContract]
    [DataContract]
    public class CompanyToDeleteInfo
    {
        public CompanyToDeleteInfo()
        {
        }

        /// <summary>
        /// The notificationStatus argument is stored in NotificationStatusString. lastErrorDate is
        /// the only nullable date, and a null there is handled by the GrpcDateTimeOffset
        /// conversion.
        /// </summary>
        public CompanyToDeleteInfo(Guid id, short companyId, string companyName, DateTimeOffset whenCreated, CompanyToDeleteStatus status, string statusName, string notificationStatus, DateTimeOffset lastStatusChangeDate, DateTimeOffset? lastErrorDate, string lastErrorMessage, string crmId, bool canBeCancelled, bool canBeResumed, DateTimeOffset plannedDeletionDate, string reason)
        {
            Id = id;
            CompanyId = companyId;
            CompanyName = companyName;
            WhenCreated = whenCreated;
            Status = status;
            StatusName = statusName;
            NotificationStatusString = notificationStatus;
            LastStatusChangeDate = lastStatusChangeDate;
            LastErrorMessage = lastErrorMessage;
            LastErrorDate = lastErrorDate;
            CrmId = crmId;
            CanBeCancelled = canBeCancelled;
            CanBeResumed = canBeResumed;
            PlannedDeletionDate = plannedDeletionDate;
            Reason = reason;
        }

        [ProtoMember(1, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Set only directly by code, so a deserialized instance arrives with Guid.Empty here.
        /// </summary>
        public Guid OrganizationOrNetworkId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public short CompanyId { get; set; }

        [ProtoMember(3, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public string CompanyName { get; set; }

        [ProtoMember(4, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public GrpcDateTimeOffset WhenCreated { get; set; }

        [ProtoMember(5, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public CompanyToDeleteStatus Status { get; set; }

        [ProtoMember(6, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public string StatusName { get; set; }

        [ProtoMember(7, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public GrpcDateTimeOffset LastStatusChangeDate { get; set; }

        [ProtoMember(8, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public GrpcDateTimeOffset LastErrorDate { get; set; }

        [ProtoMember(9, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public string LastErrorMessage { get; set; }

        [ProtoMember(10, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public string CrmId { get; set; }

        /// <summary>
        /// Both flags are required, so false is still written on the protobuf wire.
        /// </summary>
        [ProtoMember(11, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public bool CanBeCancelled { get; set; }

        [ProtoMember(12, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public bool CanBeResumed { get; set; }

        [ProtoMember(13, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public GrpcDateTimeOffset PlannedDeletionDate { get; set; }

        /// <summary>
        /// Reason and NotificationStatusString are optional, so a null value is omitted and read
        /// back as null.
        /// </summary>
        [ProtoMember(14)]
        [DataMember]
        public string Reason { get; set; }

        [ProtoMember(15)]
        [DataMember]
        public string NotificationStatusString { get; set; }
    }
}
