/*
 * Monitoring event whose only serialised member is the text of a logged warning.
 */
using System.Runtime.Serialization;


namespace Quarimex.Pos.Domain.BO.Monitoring
{
    [DataContract]
    public class LogWarningEvent : PosEvent
    {
        [DataMember]
        public string Message { get; set; }
    }
}
