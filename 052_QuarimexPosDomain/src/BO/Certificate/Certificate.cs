using System;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace Quarimex.Pos.Domain.BO.Certificate
{
  /// <summary>
  /// Сертификат
  /// </summary>
  public class Certificate : BaseRevisionEntity, ILogicallyDeletable
  {
    /// <summary>
    /// Parameterless constructor for NHibernate.
    /// </summary>
    protected Certificate()
    {
    }

    /// <summary>
    /// No arguments are validated. Balance may differ from nominal at creation.
    /// </summary>
    public Certificate(Guid id, CertificateSeries series, String number, CertificateType type, CertificateStatus status,
      DateTimeOffset issueDate, Decimal nominal, Decimal balance, Int32 lifeTimeDays)
    {
            this.Id = id;
      Series = series;
      Number = number;
      Nominal = nominal;
      Balance = balance;
      LifeTimeDays = lifeTimeDays;
      CertificateType = type;
      Status = status;
      IssueDate = issueDate;
    }

    #region Свойства

    /// <summary>
    /// Тип сертификата
    /// </summary>
    public virtual CertificateType CertificateType { get; protected set; }

    /// <summary>
    /// Статус сертификата
    /// </summary>
    public virtual CertificateStatus Status { get; set; }

    /// <summary>
    /// Серия сертификата
    /// </summary>
    public virtual CertificateSeries Series { get; protected set; }

    /// <summary>
    /// Номер сертификата
    /// </summary>
    public virtual String Number { get; protected set; }

    /// <summary>
    /// Номинал сертификата
    /// </summary>
    public virtual Decimal Nominal { get; protected set; }

    /// <summary>
    /// Баланс сертификата
    /// </summary>
    public virtual Decimal Balance { get; set; }

    /// <summary>
    /// Срок жизни сертификата (в днях)
    /// </summary>
    public virtual Int32 LifeTimeDays { get; set; }

    /// <summary>
    /// Дата выдачи
    /// </summary>
    public virtual DateTimeOffset IssueDate { get; protected set; }

    /// <summary>
    /// Дата активации
    /// </summary>
    public virtual DateTimeOffset? ActivationDate { get; set; }

    /// <summary>
    /// Дата блокировки
    /// </summary>
    public virtual DateTimeOffset? BlockDate { get; set; }

    /// <summary>
    /// Причина блокировки
    /// </summary>
    public virtual String BlockReason { get; set; }

    /// <summary>
    /// Id гостя (локальный)
    /// </summary>
    public virtual Guid? GuestId { get; set; }

    /// <summary>
    /// Id гостя (серверный)
    /// </summary>
    public virtual Guid? MainServerGuestId { get; set; }

    /// <summary>
    /// Id для вывода в лог
    /// </summary>
    public virtual String GuestIdForLog => GuestId?.ToString() ?? $"mainServerId:{MainServerGuestId}";

    #endregion

    #region Расчетные и вспомогательные поля

    /// <summary>
    /// Проверка статуса "Активирован"
    /// </summary>
    public virtual Boolean IsActivated => Status == CertificateStatus.Activated;

    /// <summary>
    /// Проверка статуса "Не активирован"
    /// </summary>
    public virtual Boolean IsInactive => Status == CertificateStatus.Inactive;

    /// <summary>
    /// Проверка статуса "Заблокирован"
    /// </summary>
    public virtual Boolean IsBlocked => Status == CertificateStatus.Blocked;

    /// <summary>
    /// Проверка сертификата на просроченность
    /// </summary>
    public virtual Boolean IsExpired
    {
      // Expiry is counted from ActivationDate plus LifeTimeDays. For example, activation on day 1
      // with 30 days of life expires once now passes day 31.
      get
      {
        // With no ActivationDate the result is null. Comparing null with now gives false, so an
        // unactivated certificate never counts as expired.
        DateTimeOffset? calculatedDate = ActivationDate?.AddDays(LifeTimeDays);
        DateTimeOffset now = SystemTime.NowOffset;
        // The comparison is strict, so a certificate is not expired at exactly the computed
        // moment.
        return calculatedDate < now;
      }
    }

    #endregion

    #region Методы

    /// <summary>
    /// Проверка сертификата на возможность использования
    /// </summary>
    public virtual Boolean CanBeUsed
      => IsActivated && !IsBlocked && !IsDeleted && Balance > 0 && !IsExpired;

    /// <summary>
    /// Includes the series through its own ToString.
    /// </summary>
    public override String ToString()
    {
            return
        $"Id:{Id}, Number:{Number}, Series:({Series})";
    }

        #endregion
        #region Implementation of ILogicallyDeletable

        /// <summary>
        /// Logical delete flag. CanBeUsed rejects deleted certificates.
        /// </summary>
        public virtual Boolean IsDeleted { get; set; }

    public virtual DateTime? WhenDeleted { get; set; }

    #endregion

  }
}
