/*
 * Monitoring event payload holding the start and end of an offline period, both kept as strings.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Domain.BO.Monitoring
{
    [DataContract]
    public class PosOfflineEvent: PosEvent
    {
        [DataMember]
        public string Begin  { get; set; }

        [DataMember]
        public string End { get; set; }
    }
}
