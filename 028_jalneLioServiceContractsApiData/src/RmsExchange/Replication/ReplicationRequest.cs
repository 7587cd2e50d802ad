/*
 * Base request for replication-style calls: the required client id, an optional known server id
 * and a force-reload flag travel on the wire, while CorrelationId and SizeInBytes carry no
 * DataMember and stay out of the contract. ToString joins these into one line.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.RmsExchange.Replication
{
    [DataContract]
    public class ReplicationRequest
    {
        /// <summary>
        /// Deprecated. Use check with property CrmId instead
        /// </summary>
        [Obsolete("Use check with ClientId instead")]
        [DataMember(Name = "licenseId", IsRequired = false)]
        public Guid LicenseId { get; set; }

        /// <summary>Идентификатор клиента GUID(CrmId)</summary>
        [DataMember(Name = "clientId", IsRequired = true)]
        public string CrmId { get; set; }

        [DataMember(Name = "knownServerId", IsRequired = false)]
        public Guid? KnownServerId { get; set; }
        [DataMember(Name = "forceReload", IsRequired = false)]
        public bool ForceReload { get; set; }

        /// <summary>Идентификатор сессии для журнала</summary>
        public string CorrelationId { get; set; }

        /// <summary>Размер пришедшего запроса в байтах (свойство заполняется контроллером)</summary>
        public int SizeInBytes { get; set; }

        /// <summary>
        /// Size is whole kilobytes by integer division: 1500 bytes print as 1KB, and 1000 bytes as
        /// 0KB.
        /// </summary>
        public override string ToString()
        {
            return
                $"ClientId:{CrmId} ServerId:{KnownServerId} ForceReload:{ForceReload} CorrelationId:{CorrelationId} Size:{SizeInBytes / 1024}KB";
        }
    }
}
