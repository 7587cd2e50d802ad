namespace Quarimex.Server.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Request that names only the order it resets, by OrderId.
    /// </summary>
    [DataContract(Name = "resetRequest")]
    public sealed class ResetRequest
    {
        /// <summary>
        /// Identifier of the ticket to reset for.
        /// </summary>
        [DataMember(Name = "orderId")]
        public Guid OrderId { get; set; }
    }
}
