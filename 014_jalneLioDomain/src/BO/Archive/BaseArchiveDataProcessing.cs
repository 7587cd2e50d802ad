/*
 * Base for per-company archiving jobs that track progress as two dates: DateToProcess is the
 * target and ProcessedDate is the point already reached. SetStarted, SetSuccess and SetFailed move
 * the status while work runs. SetCompleted advances ProcessedDate and marks the job either
 * completed or partial. SetDateToProcess moves the target forward and reopens a completed job.
 * Both dates are kept with Utc kind and only move forward, and ShouldBeProcessed combines status
 * and dates to tell whether work remains.
 */
using System;
using System.Linq;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using JetBrains.Annotations;
namespace jalneLio.Domain.BO.Archive
{
    public abstract class BaseArchiveDataProcessing : BaseRevisionEntity, ICompanyIdLinkedEntity, IMigratableToCompanyEntity, IMigratableToNetwork
    {
        /// <summary>
        /// Number of consecutive failures after which SetFailed switches the job to Aborted, which
        /// is not executable.
        /// </summary>
        public const int MaxFailsLimit = 30;

        private DateTime dateToProcess;
        private DateTime? processedDate;

        /// <summary>
        /// Statuses from which a job may be run again; InProcess, ProcessingCompleted and Aborted
        /// are not among them.
        /// </summary>
        public static readonly ArchivingCompanyStatus[] ExecutableStatuses = {
                ArchivingCompanyStatus.None, ArchivingCompanyStatus.ProcessingPartially, ArchivingCompanyStatus.Failed
            };

        protected BaseArchiveDataProcessing()
        {
        }

        protected BaseArchiveDataProcessing(short companyId, [CanBeNull] DateTime? processedDate, DateTime dateToProcess)
        {
            // A null processedDate never compares as later, so a job that has processed nothing is
            // always accepted.
            if (dateToProcess < processedDate)
            {
                throw new ArgumentOutOfRangeException("dateToProcess", $"Date to process ({dateToProcess:O} is earlier than processed date {processedDate:O}.)");
            }
            CompanyId = companyId;
            WhenCreated = SystemTime.Now;
            // Equal dates mean nothing is left to do, so the job starts completed and gets
            // WhenCompleted stamped below; otherwise it starts as None.
            Status = dateToProcess == processedDate ? ArchivingCompanyStatus.ProcessingCompleted : ArchivingCompanyStatus.None;
            ProcessedDate = processedDate;
            DateToProcess = dateToProcess;
            if (Status == ArchivingCompanyStatus.ProcessingCompleted)
            {
                WhenCompleted = SystemTime.NowOffset;
            }
        }

        /// <inheritdoc />
        public virtual short CompanyId { get; protected set; }

        public virtual ArchivingCompanyStatus Status { get; protected set; }

        public virtual DateTime WhenCreated { get; protected set; }

        public virtual DateTimeOffset? WhenUpdated { get; protected set; }

        public virtual DateTimeOffset? WhenLastStarted { get; protected set; }

        public virtual DateTimeOffset? WhenCompleted { get; protected set; }

        public virtual DateTime DateToProcess
        {
            get { return dateToProcess; }
            protected set { dateToProcess = FixKindToUtc(value, "DateToProcess"); }
        }

        [CanBeNull]
        public virtual DateTime? ProcessedDate
        {
            get { return processedDate; }
            protected set { processedDate = value.HasValue ? (DateTime?)FixKindToUtc(value.Value, "ProcessedDate") : null; }
        }

        [CanBeNull]
        public virtual string LastError { get; protected set; }

        [CanBeNull]
        public virtual DateTimeOffset? LastErrorDate { get; protected set; }

        public virtual int FailsCount { get; protected set; }

        [CompanyExportIgnore]
        public virtual bool IsInExecutableStatus => ExecutableStatuses.Contains(Status);

        [CompanyExportIgnore]
        public virtual bool ShouldBeProcessed
        {
            get
            {
                // Example: status Failed with ProcessedDate on the 5th and DateToProcess on the
                // 7th gives true; the same dates under InProcess give false.
                return IsInExecutableStatus && (ProcessedDate == null || ProcessedDate < DateToProcess);
            }
        }

        /// <summary>
        /// Является ли данная обработка готовой к выполнению на следующий календарный день.
        /// </summary>
        public virtual bool IsReadyToDate(DateTime archivingDate)
        {
            // A comparison with a null ProcessedDate is false, so in that case only
            // ShouldBeProcessed decides. Example: ProcessedDate on the 5th and archivingDate on
            // the 6th yields false even when nothing is pending.
            return !ShouldBeProcessed && !(ProcessedDate < archivingDate);
        }

        /// <summary>
        /// True for any status other than None and ProcessingCompleted, including Failed, InProcess
        /// and Aborted.
        /// </summary>
        [CompanyExportIgnore]
        public virtual bool IsInIntermediateStatus => Status != ArchivingCompanyStatus.None && Status != ArchivingCompanyStatus.ProcessingCompleted;

        [CompanyExportIgnore]
        public virtual bool IsAborted => Status == ArchivingCompanyStatus.Aborted;

        public virtual void SetStarted()
        {
            var now = SystemTime.NowOffset;
            Status = ArchivingCompanyStatus.InProcess;
            WhenLastStarted = now;
            WhenUpdated = now;
        }

        public virtual void SetFailed(string errorMessage)
        {
            var now = SystemTime.NowOffset;
            LastError = errorMessage.Cut(4000);
            LastErrorDate = now;
            ++FailsCount;
            // Example: with FailsCount at 29, this call makes it 30 and the job becomes Aborted;
            // below that it stays Failed and remains executable.
            Status = FailsCount >= MaxFailsLimit ? ArchivingCompanyStatus.Aborted : ArchivingCompanyStatus.Failed;
            WhenUpdated = now;
        }

        /// <summary>
        /// Resets the failure streak after a successful step while keeping the job InProcess;
        /// ProcessedDate is not moved, which is left to SetCompleted.
        /// </summary>
        public virtual void SetSuccess()
        {
            var now = SystemTime.NowOffset;
            FailsCount = 0;
            Status = ArchivingCompanyStatus.InProcess;
            WhenUpdated = now;
        }

        /// <summary>
        /// Sets a flag of "Completed" status for today's processing is done.
        /// </summary>
        /// <param name="theProcessedDate">
        /// THe date up to to which the processing is performed. If not specified, the <see cref="DateToProcess"/> is set.
        /// </param>
        public virtual void SetCompleted(DateTime? theProcessedDate = null)
        {
            var now = SystemTime.NowOffset;
            FailsCount = 0;
            // Without an argument, the job is treated as fully done up to DateToProcess;
            // validation runs before assignment, so ProcessedDate never moves backwards.
            var date = theProcessedDate ?? DateToProcess;
            theProcessedDate = date;
            ValidateProcessedDate(theProcessedDate);
            ProcessedDate = theProcessedDate;
            // A partial date leaves the entry ProcessingPartially so the rest is picked up later;
            // WhenCompleted is still stamped.
            Status = ProcessedDate == DateToProcess ? ArchivingCompanyStatus.ProcessingCompleted : ArchivingCompanyStatus.ProcessingPartially;
            WhenCompleted = now;
            WhenUpdated = now;
        }

        public virtual void SetDateToProcess(DateTime date)
        {
            if (date == DateToProcess)
            {
                return; // No need to update.
            }
            if (date < DateToProcess)
            {
                throw new ArgumentException($"New date to process ({date:O}) is earlier than the current one ({DateToProcess:O}).", "date");
            }
            DateToProcess = date;
            WhenUpdated = SystemTime.NowOffset;
            // Reopening a completed job: ProcessingPartially is executable and ProcessedDate now
            // lies before the new DateToProcess, so ShouldBeProcessed turns true again. Example:
            // processed date and target both on the 7th, new target on the 9th.
            if (Status == ArchivingCompanyStatus.ProcessingCompleted)
            {
                Status = ArchivingCompanyStatus.ProcessingPartially;
            }
        }

        public virtual void MigrateToCompany(Company company)
        {
        }

        public virtual void MigrateToNetwork(Network network)
        {
            // Network migration is routed through the company migration, so a subclass overriding
            // MigrateToCompany covers both cases.
            MigrateToCompany(network.Company);
        }

        /// <summary>
        /// Local times are refused; Unspecified values are relabelled Utc without shifting the
        /// clock reading, e.g. 10:00 Unspecified becomes 10:00 Utc.
        /// </summary>
        protected static DateTime FixKindToUtc(DateTime dateTime, string paramName)
        {
            if (dateTime.Kind == DateTimeKind.Local)
            {
                throw new ArgumentException($"{paramName} has DateTimeKind of 'Local', but must be 'Utc' or 'Unspecified'");
            }
            return dateTime.Kind == DateTimeKind.Utc ? dateTime : DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
        }

        private void ValidateProcessedDate(DateTime? date)
        {
            // Equal values, including both null, pass. A null current value accepts any new date
            // because a comparison with null is false; a stored value can never be replaced by an
            // earlier one or by null.
            if (date == processedDate)
            {
                return;
            }
            if (date < processedDate)
            {
                throw new ArgumentException($"New processed date ({date:O}) is earlier than the current one ({ProcessedDate:O}).", "date");
            }
            if (!date.HasValue && processedDate.HasValue)
            {
                throw new ArgumentException($"New processed date is NULL while the the current one has value ({ProcessedDate:O}).", "date");
            }
        }
    }
}
