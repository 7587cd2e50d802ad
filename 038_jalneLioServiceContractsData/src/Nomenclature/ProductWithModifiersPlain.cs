/*
 * Stores a product with its simple and group modifiers in a compact DataContract form: member
 * names shrink to one or two letters, and EmitDefaultValue = false leaves out zero, false, null
 * and empty Guid values. The outer class keeps private fields and exposes modifier arrays that
 * read as empty when unset. The nested Stored classes mirror the Dto modifier types through static
 * converters that copy fields one by one, and the group converter also converts each child. Child
 * modifiers define value equality over all six of their fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Brarovo.Framework.Common;
using jalneLio.Service.Contracts.Api.Data.Nomenclature;

namespace jalneLio.Service.Contracts.Data.Nomenclature
{
    [DataContract]
    public class ProductWithModifiersPlain
    {
        /// <summary>
        /// Read-only with no setter, so it is set by the public constructor or by
        /// DataContractSerializer, which writes fields directly while deserializing.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        readonly ProductInfoStored product;

        [DataMember(EmitDefaultValue = false)]
        SimpleModifierInfoStored[] modifiers;

        [DataMember(EmitDefaultValue = false)]
        GroupModifierInfoStored[] groupModifiers;

        /// <summary>
        /// Private, so outside code can only build an instance by passing a product.
        /// </summary>
        ProductWithModifiersPlain() { }

        public ProductWithModifiersPlain(ProductInfoStored product)
        {
            this.product = product;
        }

        public ProductInfoStored Product
        {
            get
            {
                return product;
            }
        }

        public SimpleModifierInfoStored[] Modifiers
        {
            get
            {
                // An unset or omitted array reads as an empty array, so callers can enumerate
                // without a null check; Array.Empty returns a shared instance rather than a new
                // one.
                return modifiers ?? Array.Empty<SimpleModifierInfoStored>();
            }

            set
            {
                // Null is stored as is; the getter then reports an empty array, and serialization
                // leaves the member out.
                modifiers = value;
            }
        }

        public GroupModifierInfoStored[] GroupModifiers
        {
            get
            {
                return groupModifiers ?? Array.Empty<GroupModifierInfoStored>();
            }

            set
            {
                groupModifiers = value;
            }
        }

        [DataContract]
        public class SimpleModifierInfoStored
        {
            /// <summary>
            /// Copies every field one to one; a null source throws NullReferenceException on the
            /// first property read.
            /// </summary>
            public static SimpleModifierInfoStored FromDto(SimpleModifierInfoDto source)
            {
                return new SimpleModifierInfoStored
                {
                    DefaultAmount = source.DefaultAmount,
                    ModifierId = source.ModifierId,
                    MinAmount = source.MinAmount,
                    MaxAmount = source.MaxAmount,
                    Required = source.Required
                };
            }

            public static SimpleModifierInfoDto ToDto(SimpleModifierInfoStored source)
            {
                return new SimpleModifierInfoDto
                {
                    DefaultAmount = source.DefaultAmount,
                    ModifierId = source.ModifierId,
                    MinAmount = source.MinAmount,
                    MaxAmount = source.MaxAmount,
                    Required = source.Required
                };
            }

            /// <summary>
            /// The short names are the stored wire contract, so renaming one stops previously
            /// written data from reading back into this member.
            /// </summary>
            [DataMember(Name = "da", EmitDefaultValue = false)]
            public int? DefaultAmount { get; set; }

            [DataMember(Name = "i", EmitDefaultValue = false)]
            public Guid ModifierId { get; set; }

            /// <summary>
            /// With EmitDefaultValue = false, a MinAmount of 0 is not written and reads back as the
            /// int default 0, so the round trip still holds.
            /// </summary>
            [DataMember(Name = "mi", EmitDefaultValue = false)]
            public int MinAmount { get; set; }

            [DataMember(Name = "ma", EmitDefaultValue = false)]
            public int MaxAmount { get; set; }

            [DataMember(Name = "r", EmitDefaultValue = false)]
            public bool? Required { get; set; }
        }

        [DataContract]
        public class GroupModifierInfoStored
        {
            public static GroupModifierInfoStored FromDto(GroupModifierInfoDto source)
            {
                // A null ChildModifiers on the source gives null here through the null-conditional
                // operator; otherwise each child is converted in order.
                var item = new GroupModifierInfoStored
                {
                    ChildModifiersHaveMinMaxRestrictions = source.ChildModifiersHaveMinMaxRestrictions,
                    ChildModifiers = source.ChildModifiers?.Select(childModifier => ChildModifierInfoStored.FromDto(childModifier)).ToList(),
                    ModifierId = source.ModifierId,
                    MinAmount = source.MinAmount,
                    MaxAmount = source.MaxAmount,
                    Required = source.Required
                };
                // Replaces an empty child list with null; for example, a source with zero children
                // yields an empty list from Select, which becomes null, so no cm member is stored.
                if (item.ChildModifiers.IsNullOrEmpty()) item.ChildModifiers = null;
                return item;
            }

            [DataMember(Name = "chr", EmitDefaultValue = false)]
            public bool? ChildModifiersHaveMinMaxRestrictions { get; set; }

            /// <summary>
            /// May be null after FromDto or deserialization, unlike the outer arrays, so callers
            /// must check it before enumerating.
            /// </summary>
            [DataMember(Name = "cm", EmitDefaultValue = false)]
            public List<ChildModifierInfoStored> ChildModifiers { get; set; }

            [DataMember(Name = "i", EmitDefaultValue = false)]
            public Guid ModifierId { get; set; }

            [DataMember(Name = "mi", EmitDefaultValue = false)]
            public int MinAmount { get; set; }

            [DataMember(Name = "ma", EmitDefaultValue = false)]
            public int MaxAmount { get; set; }

            [DataMember(Name = "r", EmitDefaultValue = false)]
            public bool? Required { get; set; }
        }

        [DataContract]
        public class ChildModifierInfoStored
        {
            /// <summary>
            /// Copies all six fields; ToDto below copies the same six back, so converting to Dto
            /// and back gives an object equal under Equals.
            /// </summary>
            public static ChildModifierInfoStored FromDto(ChildModifierInfoDto source)
            {
                return new ChildModifierInfoStored
                {
                    HideIfDefaultAmount = source.HideIfDefaultAmount,
                    DefaultAmount = source.DefaultAmount,
                    ModifierId = source.ModifierId,
                    MinAmount = source.MinAmount,
                    MaxAmount = source.MaxAmount,
                    Required = source.Required
                };
            }

            public static ChildModifierInfoDto ToDto(ChildModifierInfoStored source)
            {
                return new ChildModifierInfoDto
                {
                    HideIfDefaultAmount = source.HideIfDefaultAmount,
                    DefaultAmount = source.DefaultAmount,
                    ModifierId = source.ModifierId,
                    MinAmount = source.MinAmount,
                    MaxAmount = source.MaxAmount,
                    Required = source.Required
                };
            }

            [DataMember(Name = "h", EmitDefaultValue = false)]
            public bool? HideIfDefaultAmount { get; set; }

            [DataMember(Name = "da", EmitDefaultValue = false)]
            public int? DefaultAmount { get; set; }

            [DataMember(Name = "i", EmitDefaultValue = false)]
            public Guid ModifierId { get; set; }

            [DataMember(Name = "mi", EmitDefaultValue = false)]
            public int MinAmount { get; set; }

            [DataMember(Name = "ma", EmitDefaultValue = false)]
            public int MaxAmount { get; set; }

            [DataMember(Name = "r", EmitDefaultValue = false)]
            public bool? Required { get; set; }

            /// <summary>
            /// Nullable fields count as equal when both are null or both hold the same value.
            /// </summary>
            protected bool Equals(ChildModifierInfoStored other)
            {
                return HideIfDefaultAmount == other.HideIfDefaultAmount && DefaultAmount == other.DefaultAmount && ModifierId.Equals(other.ModifierId) && MinAmount == other.MinAmount && MaxAmount == other.MaxAmount && Required == other.Required;
            }

            public override bool Equals(object obj)
            {
                if (obj is null) return false;
                if (ReferenceEquals(this, obj)) return true;
                // Requires the exact same runtime type, so a subclass instance never equals a base
                // instance even with equal fields.
                if (obj.GetType() != GetType()) return false;
                return Equals((ChildModifierInfoStored)obj);
            }

            public override int GetHashCode()
            {
                // Lets the multiply-and-xor steps wrap around instead of throwing when checked
                // arithmetic is on; for example, a hash near int.MaxValue times 397 simply
                // overflows.
                unchecked
                {
                    // A null HideIfDefaultAmount hashes as 0, as Nullable GetHashCode does for an
                    // empty value; each later field is folded in by multiplying by 397 and xoring.
                    var hashCode = HideIfDefaultAmount.GetHashCode();
                    hashCode = (hashCode * 397) ^ DefaultAmount.GetHashCode();
                    hashCode = (hashCode * 397) ^ ModifierId.GetHashCode();
                    hashCode = (hashCode * 397) ^ MinAmount;
                    hashCode = (hashCode * 397) ^ MaxAmount;
                    hashCode = (hashCode * 397) ^ Required.GetHashCode();
                    return hashCode;
                }
            }
        }
    }
}
