using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Certificates
{
    /// <summary>
    /// Gift certificate record. Each enum travels next to its localized name, so the enum and its
    /// name must be set together. CounteragentId and GuestId are required but nullable: the
    /// elements must be present and may be nil. IsReadonly is optional and reads as false when
    /// absent.
    /// </summary>
    [DataContract]
    public class CertificateInfo
    {
        // ReSharper disable once UnusedMember.Local // [DataContract]
        private CertificateInfo()
        {
        }

        /// <summary>
        /// The constructor leaves ServiceSum, ActivationDate, BlockDate, BlockReason, IsDeleted and
        /// IsReadonly at their defaults of 0, null and false. Callers set them afterwards where
        /// needed.
        /// </summary>
        public CertificateInfo(Guid id, Guid emitentId, CertificateCounteragentType counteragentType, string counteragentTypeName,
            Guid? counteragentId, string counteragentName, Guid? guestId, string guestName, CertificateType certificateType, 
            string certificateTypeName, decimal nominal, decimal balance, string number, string series, CertificateStatus status, 
            string statusName, int lifeTimeDays, DateTimeOffset issueDate)
        {
            Id = id;
            EmitentId = emitentId;
            CounteragentType = counteragentType;
            CounteragentTypeName = counteragentTypeName;
            CounteragentId = counteragentId;
            CounteragentName = counteragentName;
            GuestId = guestId;
            GuestName = guestName;
            CertificateType = certificateType;
            CertificateTypeName = certificateTypeName;
            Nominal = nominal;
            Balance = balance;
            Number = number;
            Series = series;
            Status = status;
            StatusName = statusName;
            LifeTimeDays = lifeTimeDays;
            IssueDate = issueDate;
        }

        /// <summary>
        /// Возвращает идентификатор сертификата.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Возвращает идентификатор эмитента сертификата.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid EmitentId { get; set; }

        /// <summary>
        /// Возвращает тип владельца сертификата.
        /// </summary>
        [DataMember(IsRequired = true)]
        public CertificateCounteragentType CounteragentType { get; set; }

        /// <summary>
        /// Возвращает локализованное наименование типа владельца сертификата.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string CounteragentTypeName { get; set; }

        /// <summary>
        /// Возвращает идентификатор владельца сертификата.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid? CounteragentId { get; set; }

        /// <summary>
        /// Возвращает имя владельца сертификата.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string CounteragentName { get; set; }

        /// <summary>
        /// Возвращает идентификатор гостя, купившего сертификат.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid? GuestId { get; set; }

        /// <summary>
        /// Возвращает имя гостя, купившего сертификат.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string GuestName { get; set; }

        /// <summary>
        /// Возвращает тип сертификата.
        /// </summary>
        [DataMember(IsRequired = true)]
        public CertificateType CertificateType { get; set; }

        /// <summary>
        /// Возвращает локализованное наименование типа сертификата.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string CertificateTypeName { get; set; }

        /// <summary>
        /// Возвращает статус сертификата.
        /// </summary>
        [DataMember(IsRequired = true)]
        public CertificateStatus Status { get; set; }

        /// <summary>
        /// Возвращает локализованное наименование статуса сертификата.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string StatusName { get; set; }

        /// <summary>
        /// Возвращает серию сертификата.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Series { get; set; }

        /// <summary>
        /// Возвращает номер сертификата.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Number { get; set; }

        /// <summary>
        /// Возвращает номинал сертификата.
        /// </summary>
        [DataMember(IsRequired = true)]
        public decimal Nominal { get; set; }

        /// <summary>
        /// Возвращает текущий баланс сертификата.
        /// </summary>
        [DataMember(IsRequired = true)]
        public decimal Balance { get; set; }

        /// <summary>
        /// Required on the wire but not set by the constructor, so it is sent as 0 unless assigned.
        /// </summary>
        [DataMember(IsRequired = true)]
        public decimal ServiceSum { get; set; }
        
        /// <summary>
        /// Возвращает время жизни сертификата в днях.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int LifeTimeDays { get; set; }

        /// <summary>
        /// Возвращает дату выпуска сертификата.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTimeOffset IssueDate { get; set; }

        /// <summary>
        /// Возвращает дату активации сертификата.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DateTimeOffset? ActivationDate { get; set; }

        /// <summary>
        /// Возвращает дату блокировки сертификата.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DateTimeOffset? BlockDate { get; set; }

        /// <summary>
        /// Возвращает причину блокировки сертификата.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string BlockReason { get; set; }

        /// <summary>
        /// Возвращает признак удаленности сертификата.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Возвращает признак того, что основные данные сертификата открыты только для чтения
        /// </summary>
        [DataMember]
        public bool IsReadonly { get; set; }

    }
}
