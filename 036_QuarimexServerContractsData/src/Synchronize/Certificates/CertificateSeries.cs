/*
 * Describes a certificate series by id, name and product code, plus a deletion flag, with data
 * contract names and MessagePack keys 0 to 3 that must stay stable for peers.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Certificates
{
    [DataContract]
    [MessagePackObject]
    public class CertificateSeries
    {
        [DataMember(Name = "id", IsRequired = true)]
        [MessagePack.Key(0)]
        public Guid Id { get; set; }

        [DataMember(Name = "name", IsRequired = true)]
        [MessagePack.Key(1)]
        public string Name { get; set; }

        [DataMember(Name = "productCode", IsRequired = true)]
        [MessagePack.Key(2)]
        public string ProductCode { get; set; }

        [DataMember(Name = "isDeleted", IsRequired = true)]
        [MessagePack.Key(3)]
        public bool IsDeleted { get; set; }
    }
}
