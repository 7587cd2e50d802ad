/*
 * Holds one page of items with the total count, current page number and page size, so a caller can
 * work out the number of pages.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    public class PagingResult<T>
    {
        [DataMember]
        public IEnumerable<T> Elements { get; set; }

        [DataMember]
        public int TotalCount { get; set; }

        [DataMember]
        public int CurrentPage { get; set; }

        [DataMember]
        public int PageSize { get; set; }
    }
}
