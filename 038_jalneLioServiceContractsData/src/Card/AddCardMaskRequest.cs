/*
 * Asks to add one card mask to an organization or network, carrying the CardMask and the target id
 * together. Protobuf numbers 1 and 2 fix the field order.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Card
{
    [ProtoContract]
    [DataContract]
    public class AddCardMaskRequest
    {
        public AddCardMaskRequest()
        {
        }

        public AddCardMaskRequest(CardMask cardMask, Guid organizationOrNetworkId)
        {
            CardMask = cardMask;
            OrganizationOrNetworkId = organizationOrNetworkId;
        }

        /// <summary>
        /// With private setters, callers can set these members only through the constructor, and
        /// both stay required on the wire.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public CardMask CardMask { get; private set; }
        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public Guid OrganizationOrNetworkId { get; private set; }
    }
}
