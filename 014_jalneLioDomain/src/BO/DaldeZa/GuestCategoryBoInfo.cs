/*
 * Serializable summary of a guest category that holds only its Id and Name, under the short
 * contract names "i" and "n". Equality and hashing go by Id alone, while EqualsByName compares
 * names instead.
 */
using jalneLio.Domain.DAL;
using System;
using System.Runtime.Serialization;

namespace jalneLio.Domain.BO.DaldeZa
{
    [DataContract]
    public class GuestCategoryBoInfo
    {
        public GuestCategoryBoInfo() {}

        public GuestCategoryBoInfo(IGuestCategory guestCategory)
        {
            Id = guestCategory.Id;
            Name = guestCategory.Name;
        }

        [DataMember(Name = "i", IsRequired = true)]
        public Guid Id { get; private set; }

        [DataMember(Name = "n", IsRequired = true)]
        public string Name { get; private set; }

        /// <summary>
        /// Ordinal comparison; a null Name on this instance throws.
        /// </summary>
        public bool EqualsByName(GuestCategoryBoInfo other)
        {
            return other != null && Name.Equals(other.Name);
        }
        
        private int hashCode;
        
        public override bool Equals(object obj)
        {
            if (obj is GuestCategoryBoInfo other)
                return Id.Equals(other.Id);
            
            return false;
        }

        public override int GetHashCode()
        {
            // The hash is cached after first use, but an Id that hashes to 0 is recomputed on
            // every call.
            return hashCode != 0 ? hashCode : hashCode = Id.GetHashCode();
        }
    }
}
