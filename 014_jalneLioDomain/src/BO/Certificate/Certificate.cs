using System;
using System.Text.RegularExpressions;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO.Certificate
{
    /// <summary>
    /// Подарочный сертификат или сертификат на скидку.
    /// </summary>
    public class Certificate: BaseRevisionEntity, IMainToPosSyncedEntity
    {
        /// <summary>
        /// Used by NHibernate; the annotation stops the IDE from flagging it as unused.
        /// </summary>
        [UsedImplicitly]
        protected Certificate()
        {
        }

        /// <summary>
        /// Создает новый сертификат.
        /// </summary>
        /// <param name="series">Серия.</param>
        /// <param name="number">Номер.</param>
        /// <param name="nominal">Номинал.</param>
        /// <param name="lifeTimeDays">Срок действия.</param>
        /// <param name="type">Тип сертификата.</param>
        /// <param name="emitent">Эмитент(владелец сертификата).</param>
        /// <param name="company">Компания сертификата.</param>
        /// <param name="counteragentType">Тип контрагента сертификата.</param>
        /// <param name="certificateCounteragent">Контрагент сертификата.</param>
        /// <param name="activate">Активирован ли сертификат.</param>
        /// <param name="activationDate">Дата активации.</param>
        /// <param name="issueDate">Дата выпуска. Если не указать, то выпуск будет от текущей даты</param>
        public Certificate([CanBeNull] CertificateSeries series, [NotNull] string number, decimal nominal,
            int lifeTimeDays, CertificateType type, [NotNull] Organization emitent, [NotNull] Company company,
            CertificateCounteragentType counteragentType, [CanBeNull] ICertificateCounteragent certificateCounteragent,
            bool activate = false, DateTime? activationDate = null, DateTime? issueDate = null)
        {
            if (company == null)
            {
                throw new ArgumentNullException(nameof(company));
            }

            if (emitent == null)
            {
                throw new ArgumentNullException(nameof(emitent));
            }

            if (string.IsNullOrEmpty(number))
            {
                throw new ArgumentNullException(nameof(number));
            }

            // Only CounteragentType.None allows a null counteragent; any other type must come with
            // an object.
            if (certificateCounteragent == null && counteragentType != CertificateCounteragentType.None)
            {
                throw new ArgumentException("Counteragent can be null only for guests.",
                    nameof(certificateCounteragent));
            }

            if (nominal <= decimal.Zero)
            {
                throw new ArgumentException("Certificate nominal must be greater then zero.", nameof(nominal));
            }

            if (lifeTimeDays <= 0)
            {
                throw new ArgumentException("Certificate lifetime should be greater then zero days.", nameof(lifeTimeDays));
            }

            
            // Only Latin letters, digits and hyphens are allowed. The pattern would accept an
            // empty string, but the null-or-empty check above has already rejected it.
            if (!number.Match(NumberRegex))
            {
                throw new ArgumentException("Incorrect certificate number '" + number + "'.", nameof(number));
            }
            
            Series = series;
            Number = number;
            Nominal = nominal;
            // A new certificate starts with its balance equal to the nominal, e.g. 1000 and 1000.
            Balance = nominal;

            LifeTimeDays = lifeTimeDays;

            CertificateType = type;

            Emitent = emitent;
            Company = company;

            // The issue date defaults to the time of creation; an explicit value allows back-dated
            // issuance.
            IssueDate = issueDate ?? SystemTime.NowOffset;

            // Sets the type and the matching reference together and clears the other reference.
            UpdateCounteragent(counteragentType, certificateCounteragent);

            if (activate)
            {
                // ActivationDate is set only when activate is true; an activationDate passed
                // without activate is ignored.
                ActivationDate = activationDate ?? SystemTime.NowOffset;
                Status = CertificateStatus.Active;
            }
            else
            {
                Status = CertificateStatus.Inactive;
            }

            // This must run last because it needs ActivationDate and LifeTimeDays; it may also
            // shorten LifeTimeDays.
            UpdateValidToDateAndLifeTimeDays();
        }

        /// <summary>
        /// Тип сертификата.
        /// </summary>
        public virtual CertificateType CertificateType { get; protected set; }

        /// <summary>
        /// Статус
        /// </summary>
        public virtual CertificateStatus Status { get; set; }

        /// <summary>
        /// Серия.
        /// </summary>
        [CanBeNull]
        public virtual CertificateSeries Series { get; protected set; }

        public virtual Guid? SeriesId => Series?.Id;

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
        public virtual int LifeTimeDays { get; protected set; }

        /// <summary>
        /// Дата выпуска.
        /// </summary>
        public virtual DateTimeOffset IssueDate { get; protected set; }

        /// <summary>
        /// Дата активации. Если сертификат не активирован, то NULL.
        /// </summary>
        [CanBeNull]
        public virtual DateTimeOffset? ActivationDate { get; protected set; }

        /// <summary>
        /// Дата окончания срока действия.
        /// </summary>
        [CanBeNull]
        public virtual DateTimeOffset? ValidToDate { get; protected set; }

        /// <summary>
        /// Дата блокирования.
        /// </summary>
        [CanBeNull]
        public virtual DateTimeOffset? BlockDate { get; set; }

        /// <summary>
        /// Тип блокирования.
        /// </summary>
        public virtual CertificateBlockType BlockType { get; set; }

        /// <summary>
        /// Причина блокирования.
        /// </summary>
        [CanBeNull]
        public virtual string BlockReason { get; set; }

        /// <summary>
        /// Эмитент(владелец сертификата).
        /// </summary>
        [NotNull]
        public virtual Organization Emitent { get; set; }

        public virtual Guid EmitentId => Emitent.Id;

        /// <summary>
        /// Тип контрагента, на которого выпущен сертификат.
        /// </summary>
        public virtual CertificateCounteragentType CounteragentType { get; protected set; }

        /// <summary>
        /// На кого выпущен сертификат. NULL - если сертификат без владельца.
        /// </summary>
        [CompanyExportIgnore]
        public virtual ICertificateCounteragent Counteragent
        {
            get
            {
                switch (CounteragentType)
                {
                    case CertificateCounteragentType.None:
                        return null;
                    case CertificateCounteragentType.LegalEntity:
                        return CounteragentLegalEntity;
                    case CertificateCounteragentType.Organization:
                        return CounteragentOrganization;
                    default:
                        // An unknown type throws here instead of returning null, so a new enum
                        // member must be added to this switch.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Доступ к сертификатам является не глобальным, а через посетителей(контрагентов).
        /// </summary>
        [CanBeNull]
        public virtual SpecificLoginInfo SpecificLoginInfo { get; set; }
        public virtual Guid? SpecificLoginInfoId => SpecificLoginInfo?.Id;

        /// <summary>
        /// Если CounteragentType = Organization, то это Организация.
        /// </summary>
        [CanBeNull]
        public virtual Organization CounteragentOrganization { get; protected set; }

        public virtual Guid? CounteragentOrganizationId => CounteragentOrganization?.Id;

        /// <summary>
        /// Если CounteragentType = LegalEntity, то в этой колонке ссылка на юридическое лицо
        /// </summary>
        [CanBeNull]
        public virtual CounteragentLegalEntity CounteragentLegalEntity { get; protected set; }

        public virtual Guid? CounteragentLegalEntityId => CounteragentLegalEntity?.Id;

        public virtual Company Company { get; protected set; }
        public virtual short CompanyId => Company.Id;

        /// <summary>
        /// Нужно обновить статус получателя запроса на обновление сертификата.
        /// </summary>
        public virtual bool NeedStatusUpdate { get; set; }

        public virtual bool IsDeleted { get; set; }

        [CompanyExportIgnore("Not exists in db.")]
        public virtual DateTime? WhenDeleted { get; set; }
        
        [CompanyExportIgnore]
        public virtual Guid OrganizationNetworkId => Company.OrganizationOrNetworkId;

        /// <summary>
        /// Переносит сертификат в сеть.
        /// </summary>
        /// <param name="network">Сеть.</param>
        public virtual void MigrateToNetwork(Network network)
        {
            // Only the company changes; the emitent and the counteragent references stay the same.
            Company = network.Company;
        }

        public override string ToString()
        {
            return $"Id:{Id}, Number:{Number}";
        }

        /// <summary>
        /// Может быть активирован(не активирован и баланс больше нуля).
        /// </summary>
        [CompanyExportIgnore]
        public virtual bool CanBeActivated => Status == CertificateStatus.Inactive && Balance > decimal.Zero && !IsDeleted;

        /// <summary>
        /// Может быть заблокирован(не зеблокирован).
        /// </summary>
        [CompanyExportIgnore]
        public virtual bool CanBeBlocked => Status != CertificateStatus.Blocked && !IsDeleted;

        /// <summary>
        /// Можно вносить изменения(не заблокирован).
        /// </summary>
        [CompanyExportIgnore]
        public virtual bool CanBeModified => Status != CertificateStatus.Blocked && !IsDeleted;

        [CompanyExportIgnore]
        public virtual bool IsActivated => Status == CertificateStatus.Active;

        [CompanyExportIgnore]
        public virtual bool IsInactive => Status == CertificateStatus.Inactive;

        [CompanyExportIgnore]
        public virtual bool IsBlocked => Status == CertificateStatus.Blocked;

        [CompanyExportIgnore]
        public virtual bool IsExpired => ValidToDate < SystemTime.NowOffset;
        
        [CompanyExportIgnore]
        public virtual bool NeedToBlockAfterUse => CertificateType == CertificateType.Gift || Balance <= decimal.Zero;

        /// <summary>
        /// Обновляет владельца сертификата.
        /// </summary>
        /// <param name="type">Тип владельца сертификата.</param>
        /// <param name="counteragent">Владелец сертификата.</param>
        public virtual void UpdateCounteragent(CertificateCounteragentType type, ICertificateCounteragent counteragent)
        {
            CounteragentType = type;
            CounteragentOrganization = null;
            CounteragentLegalEntity = null;

            switch (type)
            {
                case CertificateCounteragentType.LegalEntity:
                    // This cast throws InvalidCastException if the object does not match the type;
                    // null passes.
                    CounteragentLegalEntity = (CounteragentLegalEntity)counteragent;
                    break;
                case CertificateCounteragentType.Organization:
                    CounteragentOrganization = (Organization)counteragent;
                    break;
                case CertificateCounteragentType.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Обновляет срок жизни сертификата.
        /// </summary>
        /// <param name="lifeTimeDays">Срок жизни в днях.</param>
        public virtual void UpdateLifeTimeDays(int lifeTimeDays)
        {
            // A lifetime below one day is rejected here, while the date overload below can set 0.
            if (lifeTimeDays < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(lifeTimeDays));
            }

            LifeTimeDays = lifeTimeDays;

            UpdateValidToDateAndLifeTimeDays();
        }

        /// <summary>
        /// Обновляет срок жизни сертификата до указанной даты.
        /// </summary>
        /// <param name="upToDate">В эту дату должен истечь сертификат.</param>
        public virtual void UpdateLifeTimeDays(DateTimeOffset upToDate)
        {
            // Days are counted from the activation day, or from today if the certificate is
            // inactive. Only calendar dates are compared.
            var activatedDate = ActivationDate?.Date
                ?? SystemTime.NowOffset.Date;

            var newLifeTimeDays = (upToDate.Date - activatedDate).Days;
            if (newLifeTimeDays < 0)
            {
                // A date before the start gives 0 days instead of a negative lifetime.
                newLifeTimeDays = 0;
            }

            LifeTimeDays = newLifeTimeDays;

            UpdateValidToDateAndLifeTimeDays();
        }

        /// <summary>
        /// Блокирует сертификат.
        /// </summary>
        /// <param name="blockType"> Тип блокировки. </param>
        /// <param name="blockReason"> Причина блокирования сертификата. </param>
        /// <param name="whenBlocked"> Дата блокирования. </param>
        public virtual void Block(CertificateBlockType blockType, string blockReason, DateTimeOffset? whenBlocked = null)
        {
            Status = CertificateStatus.Blocked;
            BlockDate = whenBlocked ?? SystemTime.NowOffset;
            BlockType = blockType;
            BlockReason = blockReason;
        }

        /// <summary>
        /// Разблокировка сертификата.
        /// </summary>
        /// <param name="checkActivationDate"> Проверка на время активации. </param>
        public virtual void Unblock(bool checkActivationDate = false)
        {
            // Without checkActivationDate the certificate always becomes Active, even if it was
            // never activated. With the check, a certificate with no activation date goes back to
            // Inactive.
            Status = checkActivationDate
                ? ActivationDate != null
                    ? CertificateStatus.Active
                    : CertificateStatus.Inactive
                : CertificateStatus.Active;

            BlockDate = null;
            BlockType = CertificateBlockType.None;
            BlockReason = null;
        }

        /// <summary>
        /// Обновляет дату активации.
        /// </summary>
        /// <param name="activationDate">Дата активации.</param>
        public virtual void UpdateActivationDate(DateTimeOffset? activationDate)
        {
            ActivationDate = activationDate;
            UpdateValidToDateAndLifeTimeDays();
        }

        public virtual void ChangeCertificateType(CertificateType newType)
        {
            if (CertificateType == newType)
            {
                return;
            }

            CertificateType = newType;
        }
        
        private void UpdateValidToDateAndLifeTimeDays()
        {
            if (ActivationDate != null)
            {
                // This caps the lifetime so that ActivationDate.AddDays cannot pass
                // SystemTime.MaxValueOffset. If 100.7 days remain, the limit is 100 - 1 = 99.
                var remainderDays = (int)Math.Truncate(SystemTime.MaxValueOffset.Subtract(ActivationDate.Value).TotalDays) - 1;
                if (remainderDays < LifeTimeDays)
                {
                    LifeTimeDays = remainderDays;
                }

                // ValidToDate is computed before negative values are clamped to 0. A negative
                // lifetime therefore still gives a date before activation.
                ValidToDate = ActivationDate.Value.AddDays(LifeTimeDays);
                if (LifeTimeDays < 0)
                {
                    LifeTimeDays = 0;
                }
            }
            else
            {
                // An inactive certificate has no end date, whatever its LifeTimeDays is.
                ValidToDate = null;
            }
        }
        
        private static readonly Regex NumberRegex = new Regex("^[a-zA-Z0-9-]*$");
    }
}
