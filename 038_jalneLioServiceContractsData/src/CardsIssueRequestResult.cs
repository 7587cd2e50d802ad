/*
 * Reports the state of a request to issue cards: its status, the legal entity, the quantity, the
 * optional start of the number range, and when it was requested and when it expires. Both dates
 * use one pattern: protobuf-net writes the private GrpcDateTime fields as members 6 and 7, and the
 * data contract exposes them as DateTime properties.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.CommonGrpc.Data;
using Newtonsoft.Json;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract, ProtoContract]
    public class CardsIssueRequestResult
    {
        [DataMember(IsRequired = true), ProtoMember(1, IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true), ProtoMember(2, IsRequired = true)]
        public CardsIssueRequestStatus Status { get; set; }

        [DataMember(IsRequired = true), ProtoMember(3, IsRequired = true)]
        public LegalEntity LegalEntity { get; set; }

        [DataMember(IsRequired = true), ProtoMember(4, IsRequired = true)]
        public long Quantity { get; set; }

        /// <summary>
        /// This is nullable, so a request may have no starting number in its range.
        /// </summary>
        [DataMember(IsRequired = true), ProtoMember(5, IsRequired = true)]
        public long? RangeBegining { get; set; }

        /// <summary>
        /// This field and expirationDate are the only storage for the two dates, and both
        /// serializers share them.
        /// </summary>
        [IgnoreDataMember, ProtoMember(6, IsRequired = true)]
        private GrpcDateTime whenRequested;

        [IgnoreDataMember, ProtoMember(7, IsRequired = true)]
        private GrpcDateTime expirationDate;
        
        [DataMember(IsRequired = true)]
        [ProtoIgnore]
        public DateTime WhenRequested
        {
            // When the field is unset, the property reads as DateTime.MinValue, not null.
            get => whenRequested?.ToDateTime() ?? default;
            set => whenRequested = value;
        }

        [DataMember(IsRequired = true)]
        [ProtoIgnore]
        public DateTime ExpirationDate
        {
            // This reads the same way as WhenRequested, returning DateTime.MinValue while
            // expirationDate is null.
            get => expirationDate?.ToDateTime() ?? default;
            set => expirationDate = value;
        }
    }
}
