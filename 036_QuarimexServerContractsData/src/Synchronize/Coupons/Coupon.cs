/*
 * Holds one coupon for synchronization: its id, number, activation time, deletion and reusability
 * flags and the id of its series, under MessagePack keys 0 to 5.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Coupons
{
    [MessagePackObject]
    public class Coupon
    {
        [MessagePack.Key(0)]
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [MessagePack.Key(1)]
        [DataMember(Name = "number", IsRequired = true)]
        public string Number { get; set; }

        [MessagePack.Key(2)]
        [DataMember(Name = "whenActivated", IsRequired = true)]
        public DateTimeOffset? WhenActivated { get; set; }

        [MessagePack.Key(3)]
        [DataMember(Name = "isDeleted", IsRequired = true)]
        public bool IsDeleted { get; set; }

        [MessagePack.Key(4)]
        [DataMember(Name ="reusable", IsRequired = true)]
        public bool Reusable { get; set; }

        [MessagePack.Key(5)]
        [DataMember(Name = "couponSerieId", IsRequired = false)]
        public Guid CouponSerieId { get; set; }
    }
}
