/*
 * Fault data contract with a message and a fault reason, which ToString renders as
 * "JalneLioServiceFault (reason): message".
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Exceptions
{
    [DataContract(Name = "JalneLioServiceFault", Namespace = "Brarovo.Card.Presentation.JalneLio")]
    public class JalneLioServiceFault
    {
        protected JalneLioServiceFault()
        {
        }

        public JalneLioServiceFault(string message)
        {
            Message = message;
        }

        /// <summary>
        /// Optional, so when absent it keeps the enum's default value, which ToString then prints.
        /// </summary>
        [DataMember(IsRequired = false)]
        public JalneLioFaultReason FaultReason { get; set; }

        [DataMember(Name = "Message")]
        public string Message { get; set; }

        public override string ToString()
        {
            return $"JalneLioServiceFault ({FaultReason}): {Message}";
        }
    }
}
