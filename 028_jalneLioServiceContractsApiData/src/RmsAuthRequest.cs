/*
 * Replication request extended with a hardware id and an upload type, both public fields rather
 * than properties; DataMember covers fields too.
 */
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Api.Data.RmsExchange.Replication;

namespace jalneLio.Service.Contracts.Api.Data
{
    [DataContract]
    public class RmsAuthRequest : ReplicationRequest
    {
        /// <summary>
        /// Hardware Id iikorms
        /// </summary>
        [DataMember(Name = "hwId")]
        public string HwId;

        [DataMember(Name = "uploadType")]
        public UploadType UploadType;
    }
}
