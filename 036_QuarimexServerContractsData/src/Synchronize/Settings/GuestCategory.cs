/*
 * Describes a guest category with active, deleted and default-for-new-guests flags plus a numeric
 * mask, keyed for MessagePack by positions 0 to 5.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings
{
	[DataContract, MessagePackObject]
	public class GuestCategory
	{
		[Key(0), DataMember(Name = "id", IsRequired = true)]
		public Guid Id { get; set; }
		[Key(1), DataMember(Name = "isActive", IsRequired = true)]
		public bool IsActive { get; set; }
		[Key(2), DataMember(Name = "isDeleted", IsRequired = true)]
		public bool IsDeleted { get; set; }
		[Key(3), DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }
        [Key(4), DataMember(Name = "isDefaultForNewGuests", IsRequired = true)]
        public bool IsDefaultForNewGuests { get; set; }
        /// <summary>
        /// The one member that is not required: a data-contract payload without "mask" still
        /// deserializes and leaves Mask at 0.
        /// </summary>
        [Key(5), DataMember(Name = "mask", IsRequired = false)]
        public long Mask { get; set; }
    }
}
