/*
 * Response base holding a success flag and error text; KnownType lets SaveProgramsResponse be
 * serialized where this base type is declared.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract]
    [KnownType(typeof(SaveProgramsResponse))]
    public class BaseDataProcessingResponse
    {
        protected BaseDataProcessingResponse()
        {
            IsSuccess = true;
            ErrorText = null;
        }

        [DataMember(Name = "isSuccess")]
        public bool IsSuccess { get; set; }

        [DataMember(Name = "errorText")]
        public string ErrorText { get; set; }
    }
}
