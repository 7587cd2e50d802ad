/*
 * Coupon description with id, number, series name, series id, activation time and deletion flag,
 * all marked as required. WhenActivated must therefore appear in the payload even when its value
 * is null.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    [DataContract(Name = "couponInfo")]
    public sealed class CouponInfo
    {
        /// <summary>
        /// This is the only constructor and it takes every member, so every value is supplied when
        /// the coupon is created. The setters stay public.
        /// </summary>
        public CouponInfo(Guid id, string number, string seriesName, Guid seriesId, DateTime? whenActivated, bool isDeleted)
        {
            Id = id;
            Number = number;
            SeriesName = seriesName;
            SeriesId = seriesId;
            WhenActivated = whenActivated;
            IsDeleted = isDeleted;
        }

        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(Name = "number", IsRequired = true)]
        public string Number { get; set; }

        [DataMember(Name = "seriesName", IsRequired = true)]
        public string SeriesName { get; set; }

        [DataMember(Name = "seriesId", IsRequired = true)]
        public Guid SeriesId { get; set; }

        /// <summary>
        /// Время активации (если активирован)
        /// </summary>
        [DataMember(Name = "whenActivated", IsRequired = true)]
        public DateTime? WhenActivated { get; set; }

        /// <summary>
        /// Stored separately from WhenActivated, with no check between the two values.
        /// </summary>
        [DataMember(Name = "isDeleted", IsRequired = true)]
        public bool IsDeleted { get; set; }
    }
}
