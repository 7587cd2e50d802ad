/*
 * Data contract that carries only an order identifier, serialized as abortRequest with the member
 * orderId.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    [DataContract(Name = "abortRequest")]
    public sealed class AbortRequest
    {
        [DataMember(Name = "orderId")]
        public Guid OrderId { get; set; }
    }
}
