namespace Quarimex.Server.Contracts.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Response to refund request.
    /// </summary>
    [DataContract(Name = "refundResult")]
    public sealed class RefundResult
    {
        // No fields
    }
}
