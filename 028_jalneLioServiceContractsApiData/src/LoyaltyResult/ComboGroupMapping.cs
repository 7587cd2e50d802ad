/*
 * Pairs a combo group id with an optional item id; a null ItemId means no item is mapped to that
 * group.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class ComboGroupMapping
    {
        public ComboGroupMapping(Guid groupId, Guid? itemId)
        {
            GroupId = groupId;
            ItemId = itemId;
        }

        [DataMember(Name = "groupId")]
        public Guid GroupId { get; private set; }

        [DataMember(Name = "itemId")]
        public Guid? ItemId { get; private set; }
    }
}
