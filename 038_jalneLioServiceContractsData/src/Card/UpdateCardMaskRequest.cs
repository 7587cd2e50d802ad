/*
 * Has the same members and protobuf numbers as AddCardMaskRequest but is a separate type, so an
 * update request is told apart from an add request only by its type. The target is an organization
 * or network id.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Card
{
    [ProtoContract]
    [DataContract]
    public class UpdateCardMaskRequest
    {
        public UpdateCardMaskRequest()
        {
        }

        public UpdateCardMaskRequest(CardMask cardMask, Guid organizationOrNetworkId)
        {
            CardMask = cardMask;
            OrganizationOrNetworkId = organizationOrNetworkId;
        }

        /// <summary>
        /// Private setters, so both values are set only through the constructor or by
        /// deserialization.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public CardMask CardMask { get; private set; }
        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public Guid OrganizationOrNetworkId { get; private set; }
    }
}
