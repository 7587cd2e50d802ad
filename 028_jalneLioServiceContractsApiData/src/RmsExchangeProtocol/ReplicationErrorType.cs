using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.RmsExchangeProtocol
{
    /// <summary>
    /// Kind of error in a replication result; Unknown is also the value of a result without error.
    /// </summary>
    [DataContract]
    public enum ReplicationErrorType
    {
        [EnumMember]
        Unknown = 0
    }
}
