/*
 * Describes one certificate series for both DataContract and protobuf serializers. It holds an id,
 * an optional display name, a required product code, and the deleted and read-only flags, all set
 * together by the public constructor.
 */
using ProtoBuf;
using System;
using System.Runtime.Serialization;


namespace jalneLio.Service.Contracts.Data.Certificates
{
    [ProtoContract]
    [DataContract]
    public class CertificateSeriesInfo
    {
        private CertificateSeriesInfo() { }

        public CertificateSeriesInfo(System.Guid id, string name, string productCode, bool isDeleted, bool isReadonly)
        {
            this.Id = id;
            this.Name = name;
            this.ProductCode = productCode;
            this.IsDeleted = isDeleted;
            this.IsReadonly = isReadonly;
        }

        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public System.Guid Id { get; set; }

        /// <summary>
        /// Name is the only optional member, so a series without a name serializes on both wires,
        /// while ProductCode must be present.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ProtoMember(2, IsRequired = false)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public string ProductCode { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public bool IsDeleted { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(5, IsRequired = true)]
        public bool IsReadonly { get; set; }
    }
}
