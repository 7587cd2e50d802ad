/*
 * Monitoring event for an offline period, with its begin and end kept as plain strings.
 */
using System.Runtime.Serialization;


namespace Quarimex.Pos.Domain.BO.Monitoring
{
    [DataContract]
    public class PosOfflineEvent : PosEvent
    {
        [DataMember]
        public string Begin { get; set; }

        [DataMember]
        public string End { get; set; }
    }
}
