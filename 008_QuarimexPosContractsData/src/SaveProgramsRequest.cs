/*
 * Data contract holding an array of Program objects under the name programs.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract]
    public class SaveProgramsRequest
    {
        [DataMember(Name = "programs")]
        public Program[] Programs { get; set; }
    }
}
