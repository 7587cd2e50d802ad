/*
 * Data contract with one flag, IncludeNotActive, set through the constructor or the property; the
 * parameterless constructor leaves it false.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract]
    public class GetCombosInfoRequest
    {
        /// <summary>
        /// Default constructor for svcutil parsing
        /// </summary>
        public GetCombosInfoRequest() { }

        public GetCombosInfoRequest(bool includeNotActive)
        {
            IncludeNotActive = includeNotActive;
        }

        [DataMember(Name = "includeNotActive")]
        public bool IncludeNotActive { get; set; }
    }
}
