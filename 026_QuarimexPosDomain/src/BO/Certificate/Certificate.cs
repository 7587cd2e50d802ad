/*
 * Persistent gift certificate: a numbered item of a series with a nominal, a current balance, a
 * status and a lifetime in days counted from activation. The derived flags read Status. IsExpired
 * and CanBeUsed combine those flags with the balance, the deletion mark and the clock from
 * SystemTime, so usability is worked out on every read and never stored.
 */
using System;

using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Certificate
{
    public class Certificate : BaseRevisionEntity, ILogicallyDeletable, ILogicallyDeletableReadonly
    {
        /// <summary>
        /// Parameterless constructor kept protected so that only the persistence layer and
        /// subclasses can create an empty instance.
        /// </summary>
        protected Certificate()
        {
        }


        /// <summary>
        /// Nothing is validated here, so the balance may differ from the nominal; ActivationDate,
        /// BlockDate and both guest links stay null until they are set later.
        /// </summary>
        public Certificate(Guid id, CertificateSeries series, string number, CertificateType type, CertificateStatus status,
                           DateTimeOffset issueDate, decimal nominal, decimal balance, int lifeTimeDays)
        {
            Id = id;
            Series = series;
            Number = number;
            Nominal = nominal;
            Balance = balance;
            LifeTimeDays = lifeTimeDays;
            CertificateType = type;
            Status = status;
            IssueDate = issueDate;
        }

        public virtual CertificateType CertificateType { get; protected set; }

        public virtual CertificateStatus Status { get; set; }

        public virtual CertificateSeries Series { get; protected set; }
        
        public virtual string Number { get; protected set; }

        public virtual decimal Nominal { get; protected set; }

        public virtual decimal Balance { get; set; }

        public virtual int LifeTimeDays { get; set; }

        public virtual DateTimeOffset IssueDate { get; protected set; }
        
        public virtual DateTimeOffset? ActivationDate { get; set; }

        public virtual DateTimeOffset? BlockDate { get; set; }

        public virtual string BlockReason { get; set; }

        public virtual Guid? GuestId { get; set; }

        public virtual Guid? MainServerGuestId { get; set; }

        public virtual string GuestIdForLog 
        {
            // Falls back to the main-server id when the local GuestId is null; if both are null,
            // the result is the prefix followed by an empty string.
            get { return GuestId?.ToString() ?? "mainServerId:" + MainServerGuestId.ToString(); }
        }

        public virtual bool IsDeleted { get; set; }
        
        public virtual DateTime? WhenDeleted { get; set; }

        public virtual bool IsActivated
        {
            get { return Status == CertificateStatus.Activated; }
        }

        public virtual bool IsInactive
        {
            get { return Status == CertificateStatus.Inactive; }
        }

        public virtual bool IsBlocked
        {
            get { return Status == CertificateStatus.Blocked; }
        }

        public virtual bool IsExpired
        {
            get
            {
                // Without an ActivationDate, endDate is null, so a certificate that was never
                // activated never counts as expired. Example: activated at noon on day 1 with
                // LifeTimeDays 30, it expires after noon on day 31; the comparison is strict, so
                // at that exact instant it is still valid.
                var endDate = ActivationDate?.AddDays(LifeTimeDays);
                var now = SystemTime.NowOffset;

                return endDate.HasValue && endDate.Value < now;
            }
        }

        public virtual bool CanBeUsed
        {
            // Every condition must hold, so an activated, unexpired certificate with a balance of
            // zero or less still cannot be used.
            get { return IsActivated && !IsBlocked && !IsDeleted && Balance > 0 && !IsExpired; }
        }

        public override string ToString()
        {
            return string.Format("Id:{0}, Number:{1}, Series:({2})", Id, Number, Series);
        }
    }
}
