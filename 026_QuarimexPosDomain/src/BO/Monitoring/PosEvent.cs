/*
 * Empty data-contract base type that the monitoring payloads here derive from.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Domain.BO.Monitoring
{
    [DataContract]
    public class PosEvent
    {
    }
}
