/*
 * Holds one page of items and a flag saying whether more items follow; it carries no total count.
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
