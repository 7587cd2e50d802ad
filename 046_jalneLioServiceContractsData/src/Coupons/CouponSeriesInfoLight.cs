/*
 * Holds a coupon series' id, name, creation time and active flag without its coupons.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Coupons
{
    /// <summary>
    /// KnownType lets a full CouponSeriesInfo be sent where this type is declared.
    /// </summary>
    [DataContract(Name = "couponSeriesInfoLight")]
    [KnownType(typeof(CouponSeriesInfo))]
    public class CouponSeriesInfoLight
    {
        /// <summary>
        /// Возвращает Id серии купонов.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Возвращает наименование серии купонов.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public DateTime WhenCreated { get; set; }

        /// <summary>
        /// IsActive is optional, so a missing value reads as false.
        /// </summary>
        [DataMember]
        public bool IsActive { get; set; }
    }
}
