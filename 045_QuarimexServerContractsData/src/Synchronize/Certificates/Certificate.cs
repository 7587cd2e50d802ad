/*
 * Describes one certificate record exchanged during synchronization, in two formats. DataContract
 * reads and writes the quoted member names, while MessagePack writes the integer-keyed properties
 * as an array ordered by Key 0 to 13. Every member except Series is marked required for
 * DataContract, so a payload missing any of them fails to deserialize there, even when the value
 * is a null date, reason or guest id. Series is left out of MessagePack entirely.
 */
using System;
using jalneLio.Common.Enums;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Certificates
{
    [DataContract]
    [MessagePackObject(false)]
    public class Certificate
    {
        /// <summary>
        /// Key numbers fix each property's array position on the MessagePack wire; renumbering or
        /// reusing one breaks the reading of payloads written with the old numbering.
        /// </summary>
        [DataMember(Name = "id", IsRequired = true)]
        [Key(0)]
        public Guid Id { get; set; }

        [DataMember(Name = "number", IsRequired = true)]
        [Key(1)]
        public string Number { get; set; }

        /// <summary>
        /// Only DataContract carries this member, since IgnoreMember hides it from MessagePack and
        /// outside code can't set it; SeriesId at key 2 carries the series link in both formats.
        /// </summary>
        [Obsolete("Left for compatibility with old POS-es. Use SeriesId property.")]
        [DataMember(Name = "series", IsRequired = false)]
        [IgnoreMember]
        public string Series { get; protected set; }

        [DataMember(Name = "seriesId", IsRequired = true)]
        [Key(2)]
        public Guid? SeriesId { get; set; }

        [DataMember(Name = "certificateType", IsRequired = true)]
        [Key(3)]
        public CertificateType CertificateType { get; set; }

        [DataMember(Name = "status", IsRequired = true)]
        [Key(4)]
        public CertificateStatus Status { get; set; }

        [DataMember(Name = "nominal", IsRequired = true)]
        [Key(5)]
        public decimal Nominal { get; set; }

        [DataMember(Name = "balance", IsRequired = true)]
        [Key(6)]
        public decimal Balance { get; set; }

        [DataMember(Name = "lifeTimeDays", IsRequired = true)]
        [Key(7)]
        public int LifeTimeDays { get; set; }

        [DataMember(Name = "issueDate", IsRequired = true)]
        [Key(8)]
        public DateTimeOffset IssueDate { get; set; }

        [DataMember(Name = "activationDate", IsRequired = true)]
        [Key(9)]
        public DateTimeOffset? ActivationDate { get; set; }

        [DataMember(Name = "blockDate", IsRequired = true)]
        [Key(10)]
        public DateTimeOffset? BlockDate { get; set; }

        [DataMember(Name = "blockReason", IsRequired = true)]
        [Key(11)]
        public string BlockReason { get; set; }

        [DataMember(Name = "guestId", IsRequired = true)]
        [Key(12)]
        public Guid? GuestId { get; set; }

        [DataMember(Name = "isDeleted", IsRequired = true)]
        [Key(13)]
        public bool IsDeleted { get; set; }
    }
}
