/*
 * Carries a delivery address as plain street, city and region names, falling back to the legacy
 * Street and Region objects whenever a plain name was never set. Equality, hashing and the
 * operators all read the public name getters rather than the backing fields. As a result, an
 * address filled only through the legacy objects equals one filled with the same plain names.
 */
namespace Quarimex.Pos.Contracts.Data.Deliveries
{
    using System.Runtime.Serialization;

    [DataContract(Name = "address")]
    public sealed class Address
    {
        /// <summary>
        /// The backing fields hold only names that were set directly. Null means the getter falls
        /// back to the legacy object; an empty string is kept as is and does not fall back.
        /// </summary>
        private string streetName;
        private string cityName;
        private string regionName;

        [DataMember(Name = "street", IsRequired = false)]
        [System.Obsolete("Used by old braratro.Fronts. Updated Api uses simple name fields")]
        public Street Street { get; set; }

        [DataMember(Name = "region", IsRequired = false)]
        [System.Obsolete("Used by old braratro.Fronts. Updated Api uses simple name fields")]
        public Region Region { get; set; }

        [DataMember(Name = "streetName", IsRequired = false)]
        public string StreetName
        {
            get { return this.streetName ?? this.Street?.Name; }
            set { this.streetName = value; }
        }

        [DataMember(Name = "cityName", IsRequired = false)]
        public string CityName
        {
            // Returns null when Street is set but Street.City is null.
            get { return this.cityName ?? this.Street?.City?.Name; }
            set { this.cityName = value; }
        }

        [DataMember(Name = "regionName", IsRequired = false)]
        public string RegionName
        {
            get { return this.regionName ?? this.Region?.Name; }
            set { this.regionName = value; }
        }

        /// <summary>
        /// Compares the resolved names with ordinal string.Equals, so "Main St" and "main st"
        /// differ, while two null names count as equal.
        /// </summary>
        private bool Equals(Address other)
        {
            return string.Equals(this.StreetName, other.StreetName)
                && string.Equals(this.CityName, other.CityName)
                && string.Equals(this.RegionName, other.RegionName);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            return obj is Address && Equals((Address)obj);
        }

        public override int GetHashCode()
        {
            return this.StreetName != null ? this.StreetName.GetHashCode() : 0;
        }

        public static bool operator ==(Address left, Address right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Address left, Address right)
        {
            return !Equals(left, right);
        }
    }
}
