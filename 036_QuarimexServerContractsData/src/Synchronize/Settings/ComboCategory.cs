/*
 * A named category that is flagged deleted rather than removed; Key indexes set the MessagePack
 * array order and DataMember names set the contract field names, so changing either breaks
 * payloads already in use.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings
{
	[MessagePackObject, DataContract]
	public class ComboCategory
	{
		[Key(0), DataMember(Name = "id", IsRequired = true)]
		public Guid Id { get; set; }
		[Key(1), DataMember(Name = "isDeleted", IsRequired = true)]
		public bool IsDeleted { get; set; }
		[Key(2), DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }
    }
}
