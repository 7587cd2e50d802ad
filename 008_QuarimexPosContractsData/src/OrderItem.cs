/*
 * Models one line of an order, whether product, compound component or modifier, with amount, sums,
 * print time, tags and optional combo membership held in the nested ComboItemInformation. Like
 * Order, it pairs value equality and a matching GetHashCode with a separate GetSimplifiedHashCode
 * that is order-sensitive, skips PrintTime and includes the combo Size;
 * Order.GetSimplifiedHashCode calls it for each item. ToString lists every data member by
 * reflection, and the extension method turns an absent combo block into an exception.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using JetBrains.Annotations;

namespace Quarimex.Pos.Contracts.Data
{
    /// <summary>
    /// The debugger shows an item as, for example, 2 x Latte (L01).
    /// </summary>
    [DataContract(Name = "orderItem")]
    [DebuggerDisplay("{Amount} x {ProductName} ({ProductCode})")]
    public sealed class OrderItem
    {
        [DataMember(Name = "id", IsRequired = false)]
        public Guid? Id { get; set; }

        [DataMember(Name = "parentId", IsRequired = false)]
        public Guid? ParentId { get; set; }

        /// <summary>
        /// May be null; Equals uses static object.Equals here and both hashes substitute 0, so null
        /// needs no special handling.
        /// </summary>
        [DataMember(Name = "comboInformation")]
        [CanBeNull]
        public ComboItemInformation ComboInformation { get; set; }

        [DataMember(Name = "productCode")]
        public string ProductCode { get; set; }

        [DataMember(Name = "productName")]
        public string ProductName { get; set; }

        [DataMember(Name = "amount")]
        public decimal Amount { get; set; }

        [DataMember(Name = "sum")]
        public decimal Sum { get; set; }

        [DataMember(Name = "sumAfterDiscount")]
        public decimal SumAfterDiscount { get; set; }

        /// <summary>
        /// Nullable, unlike SumAfterDiscount; Order.SumAfterAllDiscounts falls back to
        /// SumAfterDiscount when it is null.
        /// </summary>
        [DataMember(Name = "sumAfterAllDiscounts")]
        public decimal? SumAfterAllDiscounts { get; set; }

        [DataMember(Name = "comment")]
        public string Comment { get; set; }

        [DataMember(Name = "printTime")]
        public DateTimeOffset? PrintTime { get; set; }

        [DataMember(Name = "printTimeString", IsRequired = false)]
        public string PrintTimeString
        {
            // Formats and parses like Order.OpenTimeString with the shared format and invariant
            // culture; a null PrintTime reads as null, and assigning null leaves PrintTime
            // unchanged.
            get { return PrintTime?.ToString(CommonConstants.DateTimeSerializationFormat, CultureInfo.InvariantCulture); }
            set
            {
                if (value != null)
                {
                    PrintTime = DateTime.ParseExact(value, CommonConstants.DateTimeSerializationFormat, CultureInfo.InvariantCulture);
                }
            }
        }

        [DataMember(Name = "productCategory")]
        public string ProductCategory { get; set; }

        [DataMember(Name = "size", IsRequired = false)]
        public string Size { get; set; }

        [DataMember(Name = "tags")]
        public string[] Tags { get; set; }

        [DataMember(Name = "itemType")]
        public OrderItemType ItemType { get; set; }

        [DataMember(Name = "isSplitBill")]
        public bool IsSplitBill { get; set; }

        /// <summary>
        /// Appends " Name: value" for each property carrying DataMemberAttribute, PrintTimeString
        /// included alongside PrintTime; a null value prints as nothing after the colon, and Tags
        /// prints as its array type name. The property order follows Type.GetProperties, which .NET
        /// does not guarantee.
        /// </summary>
        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            foreach (PropertyInfo property in GetType().GetProperties()
                .Where(p => p.IsDefined(typeof(DataMemberAttribute), inherit: true)))
            {
                stringBuilder.AppendFormat(" {0}: {1}", property.Name, property.GetValue(obj: this, index: null));
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Members are numbered 0 to 3 by position and both hash methods use that number, so
        /// inserting or reordering members changes the hashes, including the stored simplified
        /// ones.
        /// </summary>
        public enum OrderItemType
        {
            ProductItem,
            CompoundComponent,
            Modifier,
            CommonModifier
        }

        private bool Equals(OrderItem other)
        {
            // IsSplitBill takes no part in equality; Tags are compared with SetEquals, the same
            // way Order compares Items.
            return Id.Equals(other.Id)
                   && ParentId.Equals(other.ParentId)
                   && Equals(ComboInformation, other.ComboInformation)
                   && string.Equals(ProductCode, other.ProductCode)
                   && string.Equals(ProductName, other.ProductName)
                   && Amount == other.Amount
                   && Sum == other.Sum
                   && SumAfterDiscount == other.SumAfterDiscount
                   && SumAfterAllDiscounts == other.SumAfterAllDiscounts
                   && string.Equals(Comment, other.Comment)
                   && PrintTime.Equals(other.PrintTime)
                   && string.Equals(ProductCategory, other.ProductCategory)
                   && string.Equals(Size, other.Size)
                   && ItemType == other.ItemType
                   && Tags.SetEquals(other.Tags);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            var other = obj as OrderItem;

            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode;
                // Nullable<Guid>.GetHashCode returns 0 for null, so an absent Id or ParentId needs
                // no check. SumAfterAllDiscounts is left out of the hash, which keeps it
                // consistent because equal items still agree on every hashed field.
                hashCode = Id.GetHashCode();
                hashCode = (hashCode * 397) ^ ParentId.GetHashCode();
                hashCode = (hashCode * 397) ^ (ComboInformation?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (ProductCode != null ? ProductCode.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ProductName != null ? ProductName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Amount.GetHashCode();
                hashCode = (hashCode * 397) ^ Sum.GetHashCode();
                hashCode = (hashCode * 397) ^ SumAfterDiscount.GetHashCode();
                hashCode = (hashCode * 397) ^ (Comment != null ? Comment.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ PrintTime.GetHashCode();
                hashCode = (hashCode * 397) ^ (ProductCategory != null ? ProductCategory.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Size != null ? Size.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int) ItemType;
                // A null Tags skips this step entirely, whereas an empty array still multiplies by
                // 397, so the two hash differently.
                if (Tags != null)
                {
                    // Tags are hashed as a set, ignoring order and duplicates, as Equals compares them.
                    int tagsHash = 0;
                    foreach (var tag in Tags.Distinct())
                    {
                        tagsHash ^= tag != null ? tag.GetHashCode() : 0;
                    }

                    hashCode = (hashCode * 397) ^ tagsHash;
                }

                return hashCode;
            }
        }

        /// <summary>
        /// Differs from GetHashCode in three ways: PrintTime is left out, ComboInformation
        /// contributes its Size through its own simplified hash, and tags are folded one by one in
        /// array order with repeats, so ["a", "b"] and ["b", "a"] give different values though the
        /// items are Equal.
        /// </summary>
        public int GetSimplifiedHashCode()
        {
            unchecked
            {
                int hashCode;
                hashCode = Id.GetHashCode();
                hashCode = (hashCode * 397) ^ ParentId.GetHashCode();
                hashCode = (hashCode * 397) ^ (ComboInformation?.GetSimplifiedHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (ProductCode != null ? ProductCode.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ProductName != null ? ProductName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Amount.GetHashCode();
                hashCode = (hashCode * 397) ^ Sum.GetHashCode();
                hashCode = (hashCode * 397) ^ SumAfterDiscount.GetHashCode();
                hashCode = (hashCode * 397) ^ (Comment != null ? Comment.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ProductCategory != null ? ProductCategory.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Size != null ? Size.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int) ItemType;
                if (Tags != null)
                {
                    foreach (var tag in Tags)
                    {
                        hashCode = (hashCode * 397) ^ (tag != null ? tag.GetHashCode() : 0);
                    }
                }

                return hashCode;
            }
        }

        public static bool operator ==(OrderItem left, OrderItem right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(OrderItem left, OrderItem right)
        {
            return !Equals(left, right);
        }

        [DataContract(Name = "comboItemInformation")]
        public class ComboItemInformation
        {
            /// <summary>
            /// Leaves all three ids as Guid.Empty and Size null.
            /// </summary>
            public ComboItemInformation()
            {
            }

            /// <summary>
            /// The sourceId argument fills ComboSourceId; size is optional and defaults to null.
            /// </summary>
            public ComboItemInformation(
                Guid comboId,
                Guid sourceId,
                Guid groupId,
                string size = null)
            {
                ComboId = comboId;
                ComboSourceId = sourceId;
                GroupId = groupId;
                Size = size;
            }

            [DataMember(Name = "comboId")]
            public Guid ComboId { get; set; }

            [DataMember(Name = "comboSourceId")]
            public Guid ComboSourceId { get; set; }

            [DataMember(Name = "groupId")]
            public Guid GroupId { get; set; }
            
            [DataMember(Name = "size", IsRequired = false)]
            public string Size { get; set; }

            /// <summary>
            /// Lists data members by reflection the same way as OrderItem.ToString.
            /// </summary>
            public override string ToString()
            {
                var stringBuilder = new StringBuilder();
                foreach (PropertyInfo property in GetType().GetProperties()
                    .Where(p => p.IsDefined(typeof(DataMemberAttribute), inherit: true)))
                {
                    stringBuilder.AppendFormat(" {0}: {1}", property.Name, property.GetValue(obj: this, index: null));
                }

                return stringBuilder.ToString();
            }

            protected bool Equals(ComboItemInformation other)
            {
                return ComboId.Equals(other.ComboId) && ComboSourceId.Equals(other.ComboSourceId) &&
                       GroupId.Equals(other.GroupId);
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;

                if (ReferenceEquals(this, obj))
                    return true;

                // The runtime types must match exactly, since the class is not sealed: an instance
                // of a derived type never equals a base instance, even with the same ids.
                if (obj.GetType() != this.GetType())
                    return false;

                return Equals((ComboItemInformation) obj);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    var hashCode = ComboId.GetHashCode();
                    hashCode = (hashCode * 397) ^ ComboSourceId.GetHashCode();
                    hashCode = (hashCode * 397) ^ GroupId.GetHashCode();
                    // Size is neither hashed nor compared, so items that differ only in Size are equal
                    // and hash alike.
                    return hashCode;
                }
            }

            /// <summary>
            /// The hash with Size, as OrderItem.GetSimplifiedHashCode has always taken it: that
            /// value is stored per order (OrderHash), so it must not change.
            /// </summary>
            internal int GetSimplifiedHashCode()
            {
                unchecked
                {
                    return (GetHashCode() * 397) ^ (Size == null ? 0 : Size.GetHashCode());
                }
            }

            /// <summary>
            /// Static object.Equals handles nulls and same references before calling the override.
            /// </summary>
            public static bool operator ==(ComboItemInformation left, ComboItemInformation right)
            {
                return Equals(left, right);
            }

            public static bool operator !=(ComboItemInformation left, ComboItemInformation right)
            {
                return !Equals(left, right);
            }
        }
    }

    public static class OrderItemExtension
    {
        /// <summary>
        /// Returns ComboInformation when it is set and otherwise throws NullReferenceException with
        /// a message naming the property; a null item also throws, from the member access itself.
        /// </summary>
        public static OrderItem.ComboItemInformation GetComboInformationOrThrow(this OrderItem item)
        {
            return item.ComboInformation ?? throw new NullReferenceException("ComboInformation is null");
        }
    }
}
