/*
 * One card mask, made up of an id, the mask text, a deleted flag and a sort order. It travels
 * inside AddCardMaskRequest and UpdateCardMaskRequest, and all four members are required by both
 * serializers.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Card
{
    [ProtoContract]
    [DataContract]
    public class CardMask
    {
        public CardMask()
        {
        }

        public CardMask(Guid id, string mask, bool isDeleted, int sortOrder)
        {
            Id = id;
            Mask = mask;
            IsDeleted = isDeleted;
            SortOrder = sortOrder;
        }

        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public Guid Id { get; set; }
        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public string Mask { get; set; }
        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public bool IsDeleted { get; set; }
        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public int SortOrder { get; set; }

	    public override string ToString()
	    {
		    return string.Format("Id:{0}, Mask:{1}", Id, Mask);
	    }
    }
}
