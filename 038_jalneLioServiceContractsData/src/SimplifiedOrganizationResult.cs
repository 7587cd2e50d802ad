/*
 * Holds one page of SimplifiedOrganization rows together with the total count, current page number
 * and page size.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    [ProtoContract]
    public class SimplifiedOrganizationResult
    {
        [DataMember]
        [ProtoMember(2)]
        public int TotalCount { get; set; }

        [DataMember]
        [ProtoMember(3)]
        public int CurrentPage { get; set; }

        [DataMember]
        [ProtoMember(4)]
        public int PageSize { get; set; }

        /// <summary>
        /// Gets tag 1 even though it is declared last, since tag numbers and not declaration order
        /// set the protobuf layout. A newly constructed instance starts with an empty list rather
        /// than null.
        /// </summary>
        [DataMember]
        [ProtoMember(1, IsRequired = true)]
        public IList<SimplifiedOrganization> Organizations { get; set; } = new List<SimplifiedOrganization>();
    }
}
