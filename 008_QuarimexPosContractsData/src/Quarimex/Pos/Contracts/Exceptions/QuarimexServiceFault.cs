/*
 * Fault payload with a reason and two messages. Its serialized keys mix styles, FaultReason and
 * FrontMessage in PascalCase and errorMessage in camelCase, and must stay exactly so.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Exceptions
{
    [DataContract(Name = "QuarimexServiceFault")]
    public class QuarimexServiceFault
    {
        /// <summary>
        /// Leaves both messages null for derived types.
        /// </summary>
        protected QuarimexServiceFault()
        {
        }

        public QuarimexServiceFault(string errorMessage, string frontMessage)
        {
            ErrorMessage = errorMessage;
            FrontMessage = frontMessage;
        }

        [DataMember(IsRequired = false)]
        public QuarimexFaultReason FaultReason { get; set; }

        [DataMember(Name = "errorMessage")]
        public string ErrorMessage { get; set; }

        [DataMember(Name = "FrontMessage")]
        public string FrontMessage { get; set; }
    }
}
