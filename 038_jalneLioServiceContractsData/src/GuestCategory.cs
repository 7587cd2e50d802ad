/*
 * Describes a guest category and is sent in two wire formats: DataContract under the camelCase
 * names given here, and protobuf under tags 1 to 7. Every member is marked required in both
 * formats, so a DataContract payload that lacks one of them fails to deserialize.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
    [Serializable]
    [DataContract]
    [ProtoContract]
    public class GuestCategory
    {
        /// <summary>
        /// The protobuf tag numbers identify each member on the wire, so changing or reusing a
        /// number makes earlier data load into the wrong property.
        /// </summary>
        [DataMember(Name = "id", IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public Guid Id { get; set; }
        [DataMember(Name = "name", IsRequired = true)] 
        [ProtoMember(2, IsRequired = true)]        
        public string Name { get; set; }
        [DataMember(Name = "isActive", IsRequired = true)]
        [ProtoMember(3, IsRequired = true)] 
        public bool IsActive { get; set; }
        [DataMember(Name = "isDefaultForNewGuests", IsRequired = true)]
        [ProtoMember(4, IsRequired = true)] 
        public bool IsDefaultForNewGuests { get; set; }
        [DataMember(Name = "isDeleted", IsRequired = true)]
        [ProtoMember(5, IsRequired = true)] 
        public bool IsDeleted { get; set; }
        [DataMember(Name = "source", IsRequired = true)]
        [ProtoMember(6, IsRequired = true)] 
        public GuestCategorySource Source { get; set; }
        [DataMember(Name = "isRank", IsRequired = true)]
        [ProtoMember(7, IsRequired = true)]         
        public bool IsRank { get; set; }

        /// <summary>
        /// Builds a one-line text of the category for logs. IsDeleted and IsRank are not part of
        /// it.
        /// </summary>
        public override string ToString() => $"Id:{Id}, Name:{Name}, IsActive:{IsActive}, IsActive:{IsActive}, IsDefaultForNewGuests:{IsDefaultForNewGuests}, Source:{Source}";
    }
}
