/*
 * Carries registration data for a new user and an organization in both serializers, under protobuf
 * tags 1 to 13. ExpirationDate is the only member with two forms: DataContract writes the DateTime
 * property, while protobuf-net writes the private GrpcDateTime field behind it.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;
using jalneLio.Service.Contracts.CommonGrpc.Data;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    [DataContract]
    [ProtoContract]
    public class NewUserRegistrationRequest
    {
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public Guid? Id { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public string OrganizationName { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public string OrganizationAddress { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public string UserName { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(5, IsRequired = true)]
        public string UserPhone { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(6, IsRequired = true)]
        public string UserPassword { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(7, IsRequired = true)]
        public string UserEmail { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoIgnore]
        public DateTime ExpirationDate
        {
            // A null backing field reads as default(DateTime), which is DateTime.MinValue, rather
            // than throwing.
            get { return expirationDate?.ToDateTime() ?? default(DateTime); }
            // Every set converts the value through GrpcDateTime's explicit cast, so the protobuf
            // field follows the property.
            set { expirationDate = (GrpcDateTime)value; }
        }

        /// <summary>
        /// Hidden from DataContract, which uses the DateTime property instead, while protobuf-net
        /// reads this field even though it is private.
        /// </summary>
        [IgnoreDataMember]
        [ProtoMember(8, IsRequired = true)]
        private GrpcDateTime expirationDate;

        [DataMember(IsRequired = true)]
        [ProtoMember(9, IsRequired = true)]
        public string CultureName { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(10, IsRequired = true)]
        public string CurrencyIsoName { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(11, IsRequired = true)]
        public string TimeZoneId { get; set; }
        
        [DataMember(IsRequired = true)]
        [ProtoMember(12, IsRequired = true)]
        public decimal Latitude { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(13, IsRequired = true)]
        public decimal Longitude { get; set; }

        /// <summary>
        /// Lists organization and user fields as text. The password, Id, coordinates, culture,
        /// currency and expiration date are left out.
        /// </summary>
        public override string ToString()
        {
            return
                $"legName:{OrganizationName}; legAddr:{OrganizationAddress}, userName:{UserName}, userPhone:{UserPhone}, userEmail:{UserEmail}, timeZoneId:{TimeZoneId}";
        }
    }
}
