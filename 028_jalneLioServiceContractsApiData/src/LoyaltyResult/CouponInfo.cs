/*
 * Describes one coupon: its id, number, series name and series id, activation time and deleted
 * flag. Nothing is validated, so the strings may be null.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class CouponInfo
    {
        public CouponInfo(Guid id, string number, string seriesName, Guid seriesId, string whenActivated, bool isDeleted)
        {
            Id = id;
            Number = number;
            SeriesName = seriesName;
            SeriesId = seriesId;
            // The activation time is kept as a string and not parsed, so its format is set by
            // whoever builds the object.
            WhenActivated = whenActivated;
            IsDeleted = isDeleted;
        }

        [DataMember(Name = "id")]
        public Guid Id { get; private set; }

        [DataMember(Name = "number")]
        public string Number { get; private set; }

        [DataMember(Name = "seriesName")]
        public string SeriesName { get; private set; }

        [DataMember(Name = "seriesId")]
        public Guid SeriesId { get; private set; }

        [DataMember(Name = "whenActivated")]
        public string WhenActivated { get; private set; }

        [DataMember(Name = "isDeleted")]
        public bool IsDeleted { get; private set; }
    }
}
