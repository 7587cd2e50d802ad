/*
 * Wraps one page of items for DataContract serialization, where HasMoreElementsInSequence tells
 * the caller whether another page follows.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract]
	public class PagingList<T>
	{
		[DataMember]
		public IList<T> Elements { get; set; }

		[DataMember]
		public bool HasMoreElementsInSequence { get; set; }
	}
}
