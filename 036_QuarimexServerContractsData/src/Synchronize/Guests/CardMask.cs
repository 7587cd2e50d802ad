/*
 * Carries one card mask entry for sync: an id, the mask text and a deletion flag, serializable by
 * MessagePack keys 0–2 and by DataContract with every member required.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    [DataContract]
    [MessagePackObject]
    public class CardMask
	{
		[Key(0)]
		[DataMember(Name="id", IsRequired = true)]
		public Guid Id { get; set; }

		[Key(1)]
		[DataMember(Name="mask", IsRequired = true)]
		public string Mask { get; set; }

		[Key(2)]
		[DataMember(Name="isDeleted", IsRequired = true)]
		public bool IsDeleted { get; set; }
	}
}
