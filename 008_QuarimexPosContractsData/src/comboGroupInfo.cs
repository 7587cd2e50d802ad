/*
 * Binds a combo group id to the order items with modifiers placed in it, and gives the pair value
 * equality.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "comboGroupInfo")]
    public sealed class ComboGroupInfo
    {
        public ComboGroupInfo()
        {
        }

        public ComboGroupInfo(Guid comboGroupId, OrderItem[] orderItemWithModifiers)
        {
            this.ComboGroupId = comboGroupId;
            this.OrderItemWithModifiers = orderItemWithModifiers;
        }

        [DataMember(Name = "comboGroupId")]
        public Guid ComboGroupId { get; set; }

        [DataMember(Name = "orderItemWithModifiers")]
        public OrderItem[] OrderItemWithModifiers { get; set; }

        private bool Equals(ComboGroupInfo other)
        {
            // Item arrays compare as sets, so order and duplicates are ignored and OrderItem's own
            // equality decides matches; two null arrays are equal.
            return ComboGroupId.Equals(other.ComboGroupId) && OrderItemWithModifiers.SetEquals(other.OrderItemWithModifiers);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj is ComboGroupInfo && Equals((ComboGroupInfo) obj);
        }

        public override int GetHashCode()
        {
            // Hashes the id only, which stays consistent with Equals because equal instances share
            // ComboGroupId.
            return ComboGroupId.GetHashCode();
        }

        public static bool operator ==(ComboGroupInfo left, ComboGroupInfo right)
        {
            // Static object.Equals handles null on either side before it calls the override above.
            return Equals(left, right);
        }

        public static bool operator !=(ComboGroupInfo left, ComboGroupInfo right)
        {
            return !Equals(left, right);
        }
    }
}
