namespace Quarimex.Pos.Contracts.Data.Deliveries
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Delivery of an order as the till sends it with check-in and close. Requests holding it are
    /// compared by value (the POS caches their responses), so Delivery compares by value too.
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

        [DataMember(Name = "address", IsRequired = false)]
        public Address Address { get; set; }

        [DataMember(Name = "sourceKey", IsRequired = false)]
        public string SourceKey { get; set; }

        [DataMember(Name = "marketingSource", IsRequired = false)]
        public string MarketingSource { get; set; }

        private bool Equals(Delivery other)
        {
            return this.Id.Equals(other.Id) && this.Date.Equals(other.Date) && this.Type == other.Type
                && Equals(this.Address, other.Address)
                && string.Equals(this.SourceKey, other.SourceKey)
                && string.Equals(this.MarketingSource, other.MarketingSource);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            return obj is Delivery && Equals((Delivery)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (this.Id.GetHashCode() * 397) ^ this.Date.GetHashCode();
            }
        }
    }
}
