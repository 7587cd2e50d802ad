/*
 * Describes a coupon series by id, name and creation time. The nested coupon array is kept only
 * for the data contract form, because MessagePack ignores it.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Coupons
{
    [MessagePackObject]
    public class CouponSeries
    {
        [MessagePack.Key(0)]
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [MessagePack.Key(1)]
        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        [MessagePack.Key(2)]
        [DataMember(Name = "whenCreated", IsRequired = true)]
        public DateTime WhenCreated { get; set; }

        /// <summary>
        /// New POSes receive coupons separately. isRequired changed to false from version 7.3.3
        /// </summary>
        [IgnoreMember]
        [DataMember(Name = "coupons", IsRequired = false)]
        [Obsolete("New POSes receive coupons separately. isRequired changed to false from version 7.3.3")]
        public Coupon[] Coupons { get; set; }
    }
}
