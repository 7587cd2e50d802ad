using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Certificates
{
    /// <summary>
    /// Series of certificates. Name is optional and may be null, while ProductCode is required.
    /// </summary>
    [DataContract]
    public class CertificateSeriesInfo
    {
        // ReSharper disable once UnusedMember.Local // [DataContract]
        private CertificateSeriesInfo()
        {
        }

        /// <summary>
        /// Every member is set here, so nothing is left at a default.
        /// </summary>
        public CertificateSeriesInfo(Guid id, string name, string productCode, bool isDeleted, bool isReadonly)
        {
            Id = id;
            Name = name;
            ProductCode = productCode;
            IsDeleted = isDeleted;
            IsReadonly = isReadonly;
        }

        /// <summary>
        /// Возвращает Id серии сертификатов.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Возвращает имя серии сертификатов
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Связанный друг с другом кодами, которые определяют одни и те же сертификаты.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string ProductCode { get; set; }

        /// <summary>
        /// Возвращает признак удаленности.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Признак, только для чтения или нет.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsReadonly { get; set; }
    }

    /// <summary>
    /// Wraps the series list with one read-only flag for the whole list. Each series still carries
    /// its own IsReadonly flag as well.
    /// </summary>
    [DataContract]
    public class CertificatesSeriesInfoList
    {
        /// <summary>
        /// Список серий сертификатов, отсортированный в определенном порядке.
        /// </summary>
        [DataMember(IsRequired = true)]
        public List<CertificateSeriesInfo> CertificateSeries { get; set; }

        /// <summary>
        /// Признак "только для чтения".
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsReadonly { get; set; }
    }
}
