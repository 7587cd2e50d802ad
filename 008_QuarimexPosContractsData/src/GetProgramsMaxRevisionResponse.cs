/*
 * Data contract holding one long, MaxRevision, serialized under its property name.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract]
    public class GetProgramsMaxRevisionResponse
    {
        [DataMember]
        public long MaxRevision { get; set; }
    }
}
