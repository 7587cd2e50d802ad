/*
 * Empty data-contract base that the monitoring payload types here derive from.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Domain.BO.Monitoring
{
    [DataContract]
    public class PosEvent
    {
    }
}
