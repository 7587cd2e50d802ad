/*
 * Defines the certificate record exchanged during synchronization, serializable both as a data
 * contract and with MessagePack. Nearly every member is required by the data contract serializer,
 * and MessagePack stores the members by the integer keys 0 to 13 rather than by name.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Certificates
{
    [DataContract]
    [MessagePackObject]
    public class Certificate
    {
        [DataMember(Name = "id", IsRequired = true)]
        [MessagePack.Key(0)]
        public Guid Id { get; set; }

        [DataMember(Name = "number", IsRequired = true)]
        [MessagePack.Key(1)]
        public string Number { get; set; }

        [DataMember(Name = "series")]
        [MessagePack.IgnoreMember]
        [Obsolete("Left for compatibility with old POS-es. Use SeriesId property.")]
        public string Series { get; protected set; }

        /// <summary>
        /// Nullable despite being required: the element must be present, but it may carry null.
        /// </summary>
        [DataMember(Name = "seriesId", IsRequired = true)]
        [MessagePack.Key(2)]
        public Guid? SeriesId { get; set; }

        [DataMember(Name = "certificateType", IsRequired = true)]
        [MessagePack.Key(3)]
        public CertificateType CertificateType { get; set; }

        [DataMember(Name = "status", IsRequired = true)]
        [MessagePack.Key(4)]
        public CertificateStatus Status { get; set; }

        [DataMember(Name = "nominal", IsRequired = true)]
        [MessagePack.Key(5)]
        public decimal Nominal { get; set; }

        [DataMember(Name = "balance", IsRequired = true)]
        [MessagePack.Key(6)]
        public decimal Balance { get; set; }

        [DataMember(Name = "lifeTimeDays", IsRequired = true)]
        [MessagePack.Key(7)]
        public int LifeTimeDays { get; set; }

        [DataMember(Name = "issueDate", IsRequired = true)]
        [MessagePack.Key(8)]
        public DateTimeOffset IssueDate { get; set; }

        [DataMember(Name = "activationDate", IsRequired = true)]
        [MessagePack.Key(9)]
        public DateTimeOffset? ActivationDate { get; set; }

        [DataMember(Name = "blockDate", IsRequired = true)]
        [MessagePack.Key(10)]
        public DateTimeOffset? BlockDate { get; set; }

        [DataMember(Name = "blockReason", IsRequired = true)]
        [MessagePack.Key(11)]
        public string BlockReason { get; set; }

        [DataMember(Name = "guestId", IsRequired = true)]
        [MessagePack.Key(12)]
        public Guid? GuestId { get; set; }

        [DataMember(Name = "isDeleted", IsRequired = true)]
        [MessagePack.Key(13)]
        public bool IsDeleted { get; set; }
    }
}
