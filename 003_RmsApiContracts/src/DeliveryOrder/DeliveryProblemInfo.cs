/*
 * Flags whether a delivery has a problem, with optional text. The hasProblem flag is required when
 * a payload is read.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliveryOrder
{
    [DataContract]
    public sealed class DeliveryProblemInfo
    {
        [DataMember(IsRequired = true, Name = "hasProblem")] public bool HasProblem { get; set; }

        [DataMember(IsRequired = false, Name = "problem")] public string Problem { get; set; }
    }
}
