/*
 * Describes a guest category with active, deleted and default-for-new-guests flags, a name and a
 * numeric mask, using MessagePack keys 0 to 5 and DataContract names.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings
{
	[DataContract]
	[MessagePack.MessagePackObject(false)]
	public class GuestCategory
	{
        [MessagePack.Key(0)]
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(Name = "isActive", IsRequired = true)] 
        [MessagePack.Key(1)]
        public bool IsActive { get; set; }

	    [MessagePack.Key(2)]
	    [DataMember(Name = "isDeleted", IsRequired = true)]
	    public bool IsDeleted { get; set; }

	    [DataMember(Name = "name", IsRequired = true)]
        [MessagePack.Key(3)]
        public string Name { get; set; }

        [DataMember(Name = "isDefaultForNewGuests", IsRequired = true)]
        [MessagePack.Key(4)]
		public bool IsDefaultForNewGuests { get; set; }

		/// <summary>
		/// This is the only member not marked required for DataContract reads; when it is absent it
		/// stays 0.
		/// </summary>
		[DataMember(Name = "mask", IsRequired = false)]
		[MessagePack.Key(5)]
		public long Mask { get; set; }
	}
}
