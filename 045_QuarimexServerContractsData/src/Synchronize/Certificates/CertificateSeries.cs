/*
 * Describes a certificate series with its name, product code and deleted flag, exchanged through
 * DataContract by the quoted names and through MessagePack as a four-element array ordered by Key
 * 0 to 3.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Certificates
{
    [DataContract]
    [MessagePackObject(false)]
    public class CertificateSeries 
    {
        [DataMember(Name = "id", IsRequired = true)]
        [Key(0)]
        public Guid Id { get; set; }

        [DataMember(Name = "name", IsRequired = true)]
        [Key(1)]
        public string Name { get; set; }

        [DataMember(Name = "productCode", IsRequired = true)]
        [Key(2)]
        public string ProductCode { get; set; }

        [DataMember(Name = "isDeleted", IsRequired = true)]
        [Key(3)]
        public bool IsDeleted { get; set; }
    }
}
