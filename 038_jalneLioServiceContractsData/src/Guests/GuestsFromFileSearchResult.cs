/*
 * Returns a list of guest ids together with a count and elapsed-time text. None of the three
 * members is required in either format.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
	[DataContract(Name = "GuestsFromFileSearchResult")]
	[ProtoContract]
	public class GuestsFromFileSearchResult
	{
		[DataMember(IsRequired = false)]
		[ProtoMember(1)]
		public List<Guid> GuestsIds { get; set; }

		/// <summary>
		/// Count is set separately from GuestsIds, so nothing here makes it equal to the list's
		/// length.
		/// </summary>
		[DataMember(IsRequired = false)]
		[ProtoMember(2)]
		public int Count { get; set; }

		[DataMember(IsRequired = false)]
		[ProtoMember(3)]
		public string ElapsedTime { get; set; }
	}
}
