using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts
{
    /// <summary>
    /// What a POS server needs to update itself: the signature of the current POS installer (Base64
    /// RSA signature of the installer file, checked with the server's public key) and the UTC time,
    /// ISO 8601, at which the update is due.
    /// </summary>
    [DataContract]
    public class PosUpdateInfo
    {
        [DataMember]
        public string Signature { get; set; }

        [DataMember]
        public string UtcTimeToUpdate { get; set; }
    }
}
