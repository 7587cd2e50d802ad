/*
 * A named category with an id and a deleted flag, serialized by DataContract member names and by
 * MessagePack integer keys 0 to 2.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings
{
    [MessagePack.MessagePackObject(false)]
	[DataContract]
	public class ComboCategory
    {
		[MessagePack.Key(0)]
		[DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

		[MessagePack.Key(1)]
        [DataMember(Name = "isDeleted", IsRequired = true)]
        public bool IsDeleted { get; set; }

        [MessagePack.Key(2)]
        [DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }
    }
}
