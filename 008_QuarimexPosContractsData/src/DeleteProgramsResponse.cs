/*
 * Adds nothing to BaseDataProcessingResponse, so it carries only the success flag and error text.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract]
    public class DeleteProgramsResponse : BaseDataProcessingResponse
    {
    }
}
