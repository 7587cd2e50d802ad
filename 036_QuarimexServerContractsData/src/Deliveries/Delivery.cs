namespace Quarimex.Server.Contracts.Data.Deliveries
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Delivery of an order as the POS passes it on to main: the fields the POS keeps of it.
    /// </summary>
    [DataContract(Name = "delivery")]
    public sealed class Delivery
    {
        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "date")]
        public DateTime Date { get; set; }

        [DataMember(Name = "type")]
        public DeliveryType Type { get; set; }

        [DataMember(Name = "street", IsRequired = false)]
        public string Street { get; set; }

        [DataMember(Name = "city", IsRequired = false)]
        public string City { get; set; }

        [DataMember(Name = "region", IsRequired = false)]
        public string Region { get; set; }

        [DataMember(Name = "sourceKey", IsRequired = false)]
        public string SourceKey { get; set; }

        [DataMember(Name = "marketingSource", IsRequired = false)]
        public string MarketingSource { get; set; }
    }
}
