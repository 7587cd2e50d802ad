/*
 * Records one guest-to-category link, keyed by guest id and category id, with a flag marking the
 * link deleted. Protected setters mean values are set by the constructor or by deserialization,
 * and all three members are required in the data contract.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    [DataContract]
    [MessagePackObject]
    public class GuestCategoryBinding
    {
        public GuestCategoryBinding()
        {
        }

        public GuestCategoryBinding(Guid guestId, Guid categoryId, bool isDeleted)
        {
            GuestId = guestId;
            CategoryId = categoryId;
            IsDeleted = isDeleted;
        }

        [MessagePack.Key(0)]
        [DataMember(Name = "guestId", IsRequired = true)]
        public Guid GuestId { get; protected set; }

        [MessagePack.Key(1)]
        [DataMember(Name = "categoryId", IsRequired = true)]
        public Guid CategoryId { get; protected set; }

        [MessagePack.Key(2)]
        [DataMember(Name = "isDeleted", IsRequired = true)]
        public bool IsDeleted { get; protected set; }
    }
}
