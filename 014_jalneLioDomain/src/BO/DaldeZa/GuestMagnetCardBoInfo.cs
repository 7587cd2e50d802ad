/*
 * Serializable snapshot of a magnet card holding its Id, a Number that falls back to the card's
 * Track, and the deletion flag, under the contract names "i", "n" and "d".
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Domain.BO.DaldeZa
{
    [DataContract]
    public class GuestMagnetCardBoInfo
    {
        public GuestMagnetCardBoInfo() {}

        public GuestMagnetCardBoInfo(MagnetCard magnetCard)
        {
            Id = magnetCard.Id;
            // Track is used only when Number is null; an empty Number is kept as it is.
            Number = magnetCard.Number ?? magnetCard.Track;
            IsDeleted = magnetCard.IsDeleted;
        }

        [DataMember(Name = "i", IsRequired = true)]
        public Guid Id { get; private set; }

        [DataMember(Name = "n", IsRequired = true)]
        public string Number { get; private set; }

        [DataMember(Name = "d", IsRequired = true)]
        public bool IsDeleted { get; private set; }

        public override bool Equals(object obj)
        {
            // Only another GuestMagnetCardBoInfo can compare equal.
            if (obj is GuestMagnetCardBoInfo other)
                return Equals(other);
            return false;
        }

        /// <summary>
        /// IsDeleted is left out of equality and of the hash.
        /// </summary>
        protected bool Equals(GuestMagnetCardBoInfo other)
        {
            return Id.Equals(other.Id) && string.Equals(Number, other.Number);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply by 397 wrap on overflow instead of throwing. The hash
            // mixes Id with Number so that it matches Equals.
            unchecked
            {
                var hashCode = Id.GetHashCode();
                // Number is null when both Number and Track are null.
                hashCode = (hashCode * 397) ^ (Number?.GetHashCode() ?? 0);
                return hashCode;
            }
        }
    }
}
