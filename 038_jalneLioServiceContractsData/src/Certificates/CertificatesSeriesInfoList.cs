/*
 * Wraps a list of CertificateSeriesInfo together with one read-only flag for the whole list,
 * separate from each series' own IsReadonly.
 */
using Newtonsoft.Json;
using ProtoBuf;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Certificates
{
    [ProtoContract]
    [DataContract]
    public class CertificatesSeriesInfoList
    {
        /// <summary>
        /// Initialised to an empty list so a newly constructed wrapper can be filled with Add
        /// without a null check.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public System.Collections.Generic.List<CertificateSeriesInfo> CertificateSeries { get; set; } = new System.Collections.Generic.List<CertificateSeriesInfo>();
        
        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public bool IsReadonly { get; set; }
    }
}
