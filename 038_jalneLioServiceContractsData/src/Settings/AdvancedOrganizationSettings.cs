/*
 * Carries optional organization-level extras over both WCF data contracts and protobuf-net: SMTP
 * configuration, counter recalculation settings, a default push endpoint and a flag that restricts
 * registration to guests matching card masks. Every member is optional, so a message may omit any
 * of them and the receiver then sees null or false.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [ProtoContract]
    [DataContract]
    public sealed class AdvancedOrganizationSettings
    {
        [ProtoMember(1, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public SmtpConfig SmtpConfig { get; set; }

        [ProtoMember(2, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public RecalculateCountersSettings RecalculateCounters { get; set; }

        [ProtoMember(3, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public Guid? DefaultPushEndpointId { get; set; }

        [ProtoMember(4, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public bool AllowRegistrationOnlyForCardMasksMatchingGuests { get; set; }
    }
}
