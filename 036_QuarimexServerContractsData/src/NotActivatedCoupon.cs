namespace Quarimex.Server.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Read-only coupon data set once by the constructor; the properties have no setters, so all
    /// four values come only from the constructor arguments.
    /// </summary>
    [DataContract(Name = "notActivatedCoupon")]
    public class NotActivatedCoupon
    {
        public NotActivatedCoupon(Guid id, string number, string seriesName, Guid seriesId)
        {
            this.Id = id;
            this.Number = number;
            this.SeriesName = seriesName;
            this.SeriesId = seriesId;
        }

        /// <summary>
        /// Coupon identifier, kept apart from SeriesId so the coupon and its series can be matched
        /// separately.
        /// </summary>
        [DataMember(Name = "id")]
        public Guid Id { get; }

        [DataMember(Name = "number")]
        public string Number { get; }

        [DataMember(Name = "seriesName")]
        public string SeriesName { get; }

        [DataMember(Name = "seriesId")]
        public Guid SeriesId { get; }
    }
}
