/*
 * Describes one card mask entry with an id, a mask string, a soft-delete flag and a sort order. It
 * is serialized by data contract names and by MessagePack keys 0 to 3 in declaration order.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
	[MessagePackObject(keyAsPropertyName: false)]
	[DataContract]
	public class CardMask
	{
		[Key(0)]
		[DataMember(Name = "id", IsRequired = true)]
		public Guid Id { get; set; }

		[Key(1)]
		[DataMember(Name = "mask", IsRequired = true)]
		public string Mask { get; set; }

		[Key(2)]
		[DataMember(Name = "isDeleted", IsRequired = true)]
		public bool IsDeleted { get; set; }

		[Key(3)]
		[DataMember(Name = "sortOrder", IsRequired = true)]
		public int SortOrder { get; set; }
	}
}
