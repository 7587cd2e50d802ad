namespace Quarimex.Server.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Read-only coupon data set once by the constructor; the properties have only private setters, so
    /// callers supply all four values through the constructor arguments.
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
        public Guid Id { get; private set; }

        [DataMember(Name = "number")]
        public string Number { get; private set; }

        [DataMember(Name = "seriesName")]
        public string SeriesName { get; private set; }

        [DataMember(Name = "seriesId")]
        public Guid SeriesId { get; private set; }
    }
}
