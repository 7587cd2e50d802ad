/*
 * Empty data contract with no members, so it serializes with no data.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract]
    public class GetProgramsMaxRevisionRequest
    {
    }
}
