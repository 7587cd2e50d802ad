using System;
using System.Runtime.Serialization;

namespace jalneLio.Domain.BO.Certificate
{
    /// <summary>
    /// Инфомация о сертификате и его компании
    /// </summary>
    [DataContract]
    public class CertificateAndItsCompany
    {
        /// <summary>
        /// Pairs a certificate id with the id of the company it belongs to.
        /// </summary>
        [DataMember]
        public Guid CertificateId { get; set; }

        [DataMember]
        public short CompanyId { get; set; }
    }
}
