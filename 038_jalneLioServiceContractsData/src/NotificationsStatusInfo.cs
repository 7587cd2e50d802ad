/*
 * Reports whether SMS and push notifications are blocked as two required flags, in both
 * DataContract and protobuf form with tags 1 and 2.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    [ProtoContract]
    public class NotificationsStatusInfo
    {
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public bool SmsNotificationsBlocked { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public bool PushNotificationsBlocked { get; set; }
    }
}
