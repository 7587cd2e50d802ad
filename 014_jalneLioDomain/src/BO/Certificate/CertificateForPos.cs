using System;
using jalneLio.Common.Domain.BO;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Certificate
{
    /// <summary>
    /// Подарочный сертификат или сертификат на скидку.
    /// </summary>
    public class CertificateForPos : IMainToPosSyncedEntity
    {
        /// <summary>
        /// Тип сертификата.
        /// </summary>
        public virtual CertificateType CertificateType { get; protected set; }
        /// <summary>
        /// Id and Revision are not virtual, unlike the other members. This is a reduced projection
        /// of Certificate for POS terminals and has no owner, company or end date.
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Has no counterpart in Certificate.
        /// </summary>
        public Guid? LoginEntryId { get; set; }

        /// <summary>
        /// Статус
        /// </summary>
        public virtual CertificateStatus Status { get; set; }

        /// <summary>
        /// Серия.
        /// </summary>
        public virtual Guid? SeriesId { get; protected set; }

        /// <summary>
        /// Номер.
        /// </summary>
        public virtual string Number { get; protected set; }

        /// <summary>
        /// Номинал. Фиксированное значение.
        /// </summary>
        public virtual decimal Nominal { get; protected set; }

        /// <summary>
        /// Текущий баланс.
        /// </summary>
        public virtual decimal Balance { get; set; }

        /// <summary>
        /// Срок действия в днях.
        /// </summary>
        public virtual int LifeTimeDays { get; set; }

        /// <summary>
        /// Дата выпуска.
        /// </summary>
        public virtual DateTimeOffset IssueDate { get; protected set; }

        /// <summary>
        /// Дата активации. Если сертификат не активирован, то NULL.
        /// </summary>
        public virtual DateTimeOffset? ActivationDate { get; set; }

        /// <summary>
        /// Дата блокирования.
        /// </summary>
        public virtual DateTimeOffset? BlockDate { get; set; }

        /// <summary>
        /// Причина блокирования.
        /// </summary>
        public virtual string BlockReason { get; set; }

        /// <summary>
        /// Тип контрагента, на которого выпущен сертификат.
        /// </summary>
        public virtual CertificateCounteragentType CounteragentType { get; protected set; }

        /// <summary>
        /// The revision tells the POS sync what has changed.
        /// </summary>
        public long Revision { get; set; }
        public virtual bool IsDeleted { get; set; }
    }
}
