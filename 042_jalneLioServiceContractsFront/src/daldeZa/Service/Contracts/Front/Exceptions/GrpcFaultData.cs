using System.Runtime.Serialization;

using ProtoBuf;

using jalneLio.Service.Contracts.Front.Exceptions;

namespace daldeZa.Service.Contracts.Front.Exceptions
{
    /// <summary>
    /// Data contract for a fault sent over gRPC; ToString keeps the same text format as
    /// JalneLioServiceFault so logs read alike.
    /// </summary>
    [DataContract(Name = "GrpcFaultData")]
    public class GrpcFaultData
    {
        /// <summary>
        /// Parameterless constructor kept for serializers and derived types.
        /// </summary>
        protected GrpcFaultData()
        {
        }

        public GrpcFaultData(string message)
        {
            Message = message;
        }

        /// <summary>
        /// Optional on the wire; when absent the reason stays at the enum's default value.
        /// </summary>
        [DataMember(IsRequired = false)]
        public JalneLioFaultReason FaultReason { get; set; }

        [DataMember(Name = "Message")]
        public string Message { get; set; }

        /// <summary>
        /// Message meant for display to the end user, separate from the technical Message.
        /// </summary>
        [DataMember(Name = "UserMessage")]
        public string UserMessage { get; set; }

        public override string ToString()
        {
            return $"JalneLioServiceFault ({FaultReason}): {Message}";
        }
    }
}
