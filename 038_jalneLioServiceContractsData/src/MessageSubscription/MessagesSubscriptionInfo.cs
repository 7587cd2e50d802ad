/*
 * Adds an average subscriber name length to the subscription contract; protobuf-net nests it under
 * the base class's subtype tag 100.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.MessageSubscription
{
    [DataContract, ProtoContract]
    public class MessagesSubscriptionInfo : MessagesSubscription
    {
        [ProtoMember(1, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public int SubscriberNameAverageLength { get; set; }
    }
}
