/*
 * Holds a reduced certificate view that carries DataContract attributes only, with no
 * ProtoContract or ProtoMember. It keeps the identity, type, status, amounts and dates of
 * CertificateInfo. It drops the issuer, counterparty and guest names, the display names,
 * ServiceSum and IsReadonly. Dates are stored directly as DateTimeOffset, with no gRPC wrapper
 * field.
 */
using jalneLio.Common.Enums;
using ProtoBuf;
using System;
using System.Runtime.Serialization;


namespace jalneLio.Service.Contracts.Data.Certificates
{
    [DataContract]
    public class CertificateInfoForApi
    {
        private CertificateInfoForApi() { }

        /// <summary>
        /// ActivationDate, BlockDate, BlockReason and IsDeleted are not parameters, so a new
        /// instance has them null or false until they are set.
        /// </summary>
        public CertificateInfoForApi(System.Guid id, System.Guid? guestId, CertificateType certificateType,
            decimal nominal, decimal balance, string number, string series, CertificateStatus status, int lifeTimeDays, System.DateTimeOffset issueDate)
        {
            this.Id = id;
            this.GuestId = guestId;
            this.CertificateType = certificateType;
            this.Nominal = nominal;
            this.Balance = balance;
            this.Number = number;
            this.Series = series;
            this.Status = status;
            this.LifeTimeDays = lifeTimeDays;
            this.IssueDate = issueDate;
        }

        [DataMember(IsRequired = true)]
        public System.Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        public System.Guid? GuestId { get; set; }

        [DataMember(IsRequired = true)]
        public CertificateType CertificateType { get; set; }

        [DataMember(IsRequired = true)]
        public CertificateStatus Status { get; set; }

        /// <summary>
        /// Series is optional here, like the activation and block members, while the identifying
        /// and amount members are required.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Series { get; set; }

        [DataMember(IsRequired = true)]
        public string Number { get; set; }

        [DataMember(IsRequired = true)]
        public decimal Nominal { get; set; }

        [DataMember(IsRequired = true)]
        public decimal Balance { get; set; }

        [DataMember(IsRequired = true)]
        public int LifeTimeDays { get; set; }

        [DataMember(IsRequired = true)]
        public System.DateTimeOffset IssueDate { get; set; }

        [DataMember(IsRequired = false)]
        public System.DateTimeOffset? ActivationDate { get; set; }

        [DataMember(IsRequired = false)]
        public System.DateTimeOffset? BlockDate { get; set; }

        [DataMember(IsRequired = false)]
        public string BlockReason { get; set; }

        [DataMember(IsRequired = true)]
        public bool IsDeleted { get; set; }
    }
}
