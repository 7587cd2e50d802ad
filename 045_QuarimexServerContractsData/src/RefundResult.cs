using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Без описания
    /// </summary>
    [DataContract( Name = "refundResult" )]
    public sealed class RefundResult
    {

    }
}
