/*
 * Holds one organization's birthday reminder settings: the on/off switch, the period and remind
 * span, the responsible manager, the culture name and the next notification time. The two
 * serializers store the next notification time through different members. Protobuf-net writes the
 * private GrpcDateTime field as member 6. The data-contract serializer writes the public DateTime
 * property, which reads and writes that same field.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.CommonGrpc.Data;
using ProtoBuf;
using jalneLio.Service.Contracts.Data.Accounts;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract, ProtoContract]
    public sealed class BirthdaysRemindSettings
    {
        [DataMember(IsRequired = true), ProtoMember(1, IsRequired = true)]
        public Guid OrganizationId { get; set; }

        [DataMember(IsRequired = true), ProtoMember(2, IsRequired = true)]
        public bool NotificationEmailsTurnedOn { get; set; }
        
        [DataMember(IsRequired = true), ProtoMember(3, IsRequired = true)]
        public int BirthdaysPeriod { get; set; }
        
        [DataMember(IsRequired = true), ProtoMember(4, IsRequired = true)]
        public int BirthdaysRemindTimeSpan { get; set; }

        [DataMember(IsRequired = true), ProtoMember(5, IsRequired = true)]
        public GuestBirthdaysNotificationsManager ResponsibleManager { get; set; }
        
        /// <summary>
        /// This is the only storage for the next notification time, and it is shared by both
        /// serialization paths.
        /// </summary>
        [IgnoreDataMember, ProtoMember(6, IsRequired = true)]
        private GrpcDateTime nextNotificationDate;

        [DataMember(IsRequired = true)]
        [ProtoIgnore]
        public DateTime NextNotificationDate
        {
            // When the field was never set, it is null and the property returns default(DateTime),
            // that is DateTime.MinValue.
            get => nextNotificationDate?.ToDateTime() ?? default;
            // The assignment goes through GrpcDateTime's conversion from DateTime.
            set => nextNotificationDate = value;
        }

        [DataMember(IsRequired = true), ProtoMember(7, IsRequired = true)]
        public string CultureName { get; set; }
    }
}
