/*
 * Describes an order as a data contract: identifying fields, open and close times, and an array of
 * OrderItem. The times are also exposed as strings in one fixed format, whose setters write back
 * to the DateTimeOffset properties, and three totals are computed on each read by summing Items.
 * Equals and GetHashCode treat the items as a set, while GetSimplifiedHashCode folds them in
 * sequence through each item's own simplified hash, so it gives a different value.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "order")]
    public sealed class Order
    {
        /// <summary>
        /// Items is the only constructor argument; every other field keeps its default until set.
        /// </summary>
        public Order([NotNull] OrderItem[] items)
        {
            Items = items;
        }

        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "items")]
        public OrderItem[] Items { get; set; }

        [DataMember(Name = "pointOfSaleGroupName")]
        public string PointOfSaleGroupName { get; set; }

        [DataMember(Name = "terminalGroupId")]
        public Guid TerminalGroupId { get; set; }

        [DataMember(Name = "number")]
        public int Number { get; set; }

        [DataMember(Name = "openTime")]
        public DateTimeOffset OpenTime { get; set; }

        [DataMember(Name = "openTimeString",IsRequired = false)]
        public string OpenTimeString
        {
            // The format and the parse both use the invariant culture, so these fixed digits
            // round-trip.
            get { return OpenTime.ToString(CommonConstants.DateTimeSerializationFormat, CultureInfo.InvariantCulture); }
            // A null string leaves OpenTime unchanged, and a string not matching the format makes
            // ParseExact throw FormatException. The parsed DateTime converts implicitly to
            // DateTimeOffset, which takes a zero offset for UTC values and the machine's local
            // offset otherwise.
            set
            {
                if (value != null)
                {
                    OpenTime = DateTime.ParseExact(value, CommonConstants.DateTimeSerializationFormat, CultureInfo.InvariantCulture);
                }
            }
        }

        [DataMember(Name = "closeTime")]
        public DateTimeOffset? CloseTime { get; set; }

        [DataMember(Name = "closeTimeString",IsRequired = false)]
        public string CloseTimeString
        {
            // Null when no CloseTime is set.
            get { return CloseTime?.ToString(CommonConstants.DateTimeSerializationFormat, CultureInfo.InvariantCulture); }
            set
            {
                // As with OpenTimeString, null is ignored, so assigning null never clears
                // CloseTime.
                if (value != null)
                {
                    CloseTime = DateTime.ParseExact(value, CommonConstants.DateTimeSerializationFormat, CultureInfo.InvariantCulture);
                }
            }
        }

        [DataMember(Name = "orderTypeId",IsRequired = false)]
        public Guid? OrderTypeId { get; set; }
        
        [DataMember(Name = "orderTypeName",IsRequired = false)]
        public string OrderTypeName { get; set; }

        [DataMember(Name = "isSplitBill",IsRequired = false)] 
        public bool IsSplitBill { get; set; }

        [DataMember(Name = "priceCategoryId", IsRequired = false)]
        public Guid? PriceCategoryId { get; set; }

        /// <summary>
        /// Sum and the two totals below are not data members; they are recomputed from Items on
        /// every read, and an empty Items gives 0.
        /// </summary>
        public decimal Sum
        {
            get { return Items.Sum(i => i.Sum); }
        }

        public decimal SumAfterDiscount
        {
            get { return Items.Sum(i => i.SumAfterDiscount); }
        }

        public decimal? SumAfterAllDiscounts
        {
            // An item without SumAfterAllDiscounts contributes its SumAfterDiscount instead, so
            // the result is never null: items with (SumAfterDiscount 90, SumAfterAllDiscounts 80)
            // and (50, null) give 80 + 50 = 130.
            get { return Items.Sum(i => i.SumAfterAllDiscounts ?? i.SumAfterDiscount); }
        }

        private bool Equals(Order other)
        {
            if (other == null)
                return false;

            // OrderTypeId, OrderTypeName, IsSplitBill and PriceCategoryId take no part in
            // equality. DateTimeOffset.Equals compares instants, so the same moment written with
            // different offsets counts as equal.
            return Id.Equals(other.Id)
                   && Items.SetEquals(other.Items)
                   && Number == other.Number
                   && OpenTime.Equals(other.OpenTime)
                   && CloseTime.Equals(other.CloseTime)
                   && string.Equals(PointOfSaleGroupName, other.PointOfSaleGroupName)
                   && TerminalGroupId == other.TerminalGroupId;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            var other = obj as Order;

            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Id.GetHashCode();
                // Each step multiplies by 397 and XORs in the next field, wrapping on overflow
                // inside unchecked: with hashCode 1 and Number 5 the step gives (1 * 397) ^ 5 =
                // 392.
                hashCode = (hashCode * 397) ^ Number;
                hashCode = (hashCode * 397) ^ OpenTime.GetHashCode();
                hashCode = (hashCode * 397) ^ CloseTime.GetHashCode();
                // Items are folded without regard to order or repeats, as Equals compares them
                // as sets.
                hashCode = (hashCode * 397) ^ Items.Distinct().Aggregate(0, (h, item) => h ^ item.GetHashCode());

                hashCode = (hashCode * 397) ^ (PointOfSaleGroupName != null ? PointOfSaleGroupName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ TerminalGroupId.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Unlike GetHashCode, this folds the items in array order and uses
        /// OrderItem.GetSimplifiedHashCode, so reordering the items changes the value and two equal
        /// orders can give different values here.
        /// </summary>
        public int GetSimplifiedHashCode()
        {
            unchecked
            {
                var hashCode = Id.GetHashCode();
                hashCode = (hashCode * 397) ^ Number;
                hashCode = (hashCode * 397) ^ OpenTime.GetHashCode();
                hashCode = (hashCode * 397) ^ CloseTime.GetHashCode();
                foreach (var item in Items)
                {
                    hashCode = (hashCode * 397) ^ item.GetSimplifiedHashCode();
                }

                hashCode = (hashCode * 397) ^ (PointOfSaleGroupName != null ? PointOfSaleGroupName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ TerminalGroupId.GetHashCode();
                return hashCode;
            }
        }

        public static bool operator ==(Order left, Order right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Order left, Order right)
        {
            return !Equals(left, right);
        }
    }
}
