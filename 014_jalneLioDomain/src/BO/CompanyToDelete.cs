/*
 * Tracks a company that is scheduled for removal: its planned date, execution status, notification
 * flags and last error. Create builds a record from a completed export and keeps its deletion date
 * no earlier than a minimum. Setting the SentUpcomingDeletion flag restarts the clock, after which
 * CanStartCompanyDeletion opens a window from PlannedDeletionDate to PlannedDeletionDate plus the
 * notice days. SetStatus guards the DeletionStarted transition and marks the record deleted on
 * Completed.
 */
using System;
using System.Linq;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Common.Enums.CompanyToDelete;
using jalneLio.Domain.BO.CompanyExport;
using jalneLio.Domain.DAL;
using jalneLio.Domain.Helpers;

namespace jalneLio.Domain.BO
{
	public class CompanyToDelete : BaseEntity, ILogicallyDeletable, ICompanyIdLinkedEntity
	{
		protected CompanyToDelete()
		{
		}

		/// <summary>
		/// On this route the planned date is now plus the configured number of days until deletion
		/// starts.
		/// </summary>
		public CompanyToDelete(
			short companyId,
			Guid organizationOrNetworkId,
			string companyName,
			CompanyToDeleteReason reason)
			: this(companyId, organizationOrNetworkId, companyName, reason, CalculatePlannedDeletionDate())
		{
		}

		private CompanyToDelete(
			short companyId,
			Guid organizationOrNetworkId,
			string companyName,
			CompanyToDeleteReason reason,
			DateTimeOffset plannedDeletionDate)
		{
			CompanyId = companyId;
			OrganizationOrNetworkId = organizationOrNetworkId;
			// CrmId comes from the pattern organization linked to the company, or stays null when
			// none is found.
			CrmId = DALs.PatternOrganizationLink.TryGetPatternOrganizationOrDefaultByCompanyId(companyId)?.CrmId;
			CompanyName = companyName;
			WhenCreated = SystemTime.UtcNowOffset;
			PlannedDeletionDate = plannedDeletionDate;
			// A new record counts its creation as its first status change.
			LastStatusChangeDate = WhenCreated;
			Status = CompanyToDeleteStatus.Planned;
			NotificationStatus = CompanyToDeleteNotificationStatus.SentNone;
			Reason = reason;
		}

		public virtual short CompanyId { get; protected set; }

		public virtual Guid OrganizationOrNetworkId { get; protected set; }

		public virtual string CrmId { get; set; }

		public virtual string CompanyName { get; protected set; }

		public virtual DateTimeOffset WhenCreated { get; protected set; }

		public virtual CompanyToDeleteStatus Status { get; protected set; }

		public virtual CompanyToDeleteReason Reason { get; protected set; }

		public virtual CompanyToDeleteNotificationStatus NotificationStatus { get; set; }

		public virtual DateTimeOffset PlannedDeletionDate { get; protected set; }

		public virtual DateTimeOffset LastStatusChangeDate { get; protected set; }

		public virtual DateTimeOffset? LastErrorDate { get; protected set; }

		public virtual string LastErrorMessage { get; protected set; }

		public virtual bool IsDeleted { get; set; }

		public virtual DateTime? WhenDeleted { get; set; }

		/// <summary>
		/// Returns false and changes nothing when the status is already the requested one.
		/// Otherwise it records the new status together with the current time.
		/// </summary>
		public virtual bool SetStatus(CompanyToDeleteStatus status)
		{
			if (Status == status)
			{
				return false;
			}

			// Starting deletion requires that the upcoming-deletion notice was sent and that its
			// window has not expired.
			if (status == CompanyToDeleteStatus.DeletionStarted)
			{
				if (!this.NotificationStatus.HasFlag(CompanyToDeleteNotificationStatus.SentUpcomingDeletion))
				{
					throw new InvalidOperationException($"{this} cannot have status '{status}' because upcoming deletion notification was not sent.");
				}

				if (this.IsUpcomingDeletionNoticeExpired())
				{
					throw new InvalidOperationException($"{this} cannot have status '{status}' because upcoming deletion notification expired.");
				}
			}

			Status = status;
			LastStatusChangeDate = SystemTime.UtcNowOffset;

			// Completing the deletion also soft-deletes this record.
			if (status == CompanyToDeleteStatus.Completed)
			{
				this.MarkDeleted(true);
			}

			return true;
		}

		public virtual void SetNotificationStatusFlag(
			CompanyToDeleteNotificationStatus statusFlag,
			int? daysBeforeDeletionToSendNotice = null)
		{
			// Exactly one flag is allowed per call. Flags accumulate through bitwise OR, so
			// earlier notifications stay recorded.
			CompanyToDeleteHelper.AssertOnlyOneFlagIsSet(statusFlag);

			DateTimeOffset now = SystemTime.UtcNowOffset;

			LastStatusChangeDate = now;

			NotificationStatus |= statusFlag;

			if (statusFlag.HasFlag(CompanyToDeleteNotificationStatus.SentUpcomingDeletion))
			{
				if (Status != CompanyToDeleteStatus.Planned)
				{
					throw new InvalidOperationException($"{this} cannot have notification status '{statusFlag}' because the execution status must be equal to '{CompanyToDeleteStatus.Planned}'.");
				}

				// The notice resets the planned date: with 7 notice days, deletion may start 7
				// days after the notice is sent.
				PlannedDeletionDate =
					now.AddDays(daysBeforeDeletionToSendNotice ?? CompanyToDeleteHelper.GetDaysBeforeDeletionToSendNotice());
			}
		}

		/// <summary>
		/// The message and date are written even when the status was already Error and SetStatus
		/// returned false.
		/// </summary>
		public virtual void SetError(string errorMessage)
		{
			SetStatus(CompanyToDeleteStatus.Error);
			LastErrorMessage = errorMessage;
			LastErrorDate = SystemTime.UtcNowOffset;
		}

		public virtual bool CanBeCancelled(bool isAdmin)
		{
			return isAdmin && Status == CompanyToDeleteStatus.Planned;
		}

		/// <summary>
		/// Only canceled or errored records can be resumed, and only by an admin.
		/// </summary>
		public virtual bool CanBeResumed(bool isAdmin)
		{
			return isAdmin &&
				(new[]
				{
					CompanyToDeleteStatus.Canceled,
					CompanyToDeleteStatus.Error
				}.Contains(Status));
		}

		/// <summary>
		/// Может ли заказчик быть удалён.
		/// </summary>
		public virtual bool CanStartCompanyDeletion()
		{
			// Example with 7 notice days and PlannedDeletionDate on day 10: this returns true
			// after day 10 and up to day 17, provided the record is still Planned, not deleted and
			// notified.
			return !this.IsDeleted
				&& this.Status == CompanyToDeleteStatus.Planned
				&& this.NotificationStatus.HasFlag(CompanyToDeleteNotificationStatus.SentUpcomingDeletion)
				&& this.PlannedDeletionDate < SystemTime.UtcNowOffset
				&& !IsUpcomingDeletionNoticeExpired();
		}

		/// <summary>
		/// Отправлено ли уведомление о будущем удалении заказчика,
		/// но истек шаблонный срок для выполнения работ.
		/// </summary>
		public virtual bool IsUpcomingDeletionNoticeExpired()
		{
			// Определяем, когда должен был быть запущен процесс удаления
			// согласно шаблонному срочку ожидания.
			var templatePlannedDeletionDate = this.PlannedDeletionDate.AddDays(
				CompanyToDeleteHelper.GetDaysBeforeDeletionToSendNotice());

			// The notice counts as expired when PlannedDeletionDate plus the notice days lies in
			// the past. Without the notice flag it never counts as expired.
			return this.NotificationStatus.HasFlag(CompanyToDeleteNotificationStatus.SentUpcomingDeletion)
					&& templatePlannedDeletionDate < SystemTime.UtcNowOffset;
		}

		public override string ToString()
		{
			return $"{nameof(CompanyToDelete)} [Id: {Id}, companyId: {CompanyId}]";
		}

		public static CompanyToDelete Create(
			CompanyExport.CompanyExport export,
			int? daysUntilCompanyDeletionStarts = null,
			int? daysBeforeDeletionToSendNotice = null)
		{
			// Only a completed export with an organization or network id and a completion time in
			// the past is accepted.
			if (export.Status != CompanyExportStatus.Completed)
			{
				throw new ArgumentException(
					$"Export status should be '{CompanyExportStatus.Completed}' but it is '{export.Status}'.",
					nameof(export));
			}

			if (!export.OrganizationOrNetworkId.HasValue)
			{
				throw new ArgumentException($"{nameof(CompanyExport.CompanyExport.OrganizationOrNetworkId)} is not set", nameof(export));
			}

			var organizationOrNetworkId = export.OrganizationOrNetworkId.Value;
			var exportCompletedTime = export.GetCompletedTime();

			if (!exportCompletedTime.HasValue || exportCompletedTime >= SystemTime.UtcNowOffset)
			{
				throw new ArgumentException(
					$"Export completion time has invalid value '{exportCompletedTime}'.",
					nameof(export));
			}

			// Null arguments fall back to the configured helper values.
			daysUntilCompanyDeletionStarts ??= CompanyToDeleteHelper.GetDaysUntilCompanyDeletionStarts();
			daysBeforeDeletionToSendNotice ??= CompanyToDeleteHelper.GetDaysBeforeDeletionToSendNotice();
			// Example: the export completed 10 days ago, with 15 days until deletion and 7 notice
			// days. The date comes out as now+5, below the minimum of now+14, so it is raised to
			// now+14.
			DateTimeOffset plannedDeletionDate =
				exportCompletedTime.Value.AddDays(daysUntilCompanyDeletionStarts.Value);

			// The minimum possible date is twice the notice period from now.
			var minPossibleDeletionDate = daysBeforeDeletionToSendNotice != null
				? CalculatePlannedDeletionDate(daysBeforeDeletionToSendNotice * 2)
				: CalculatePlannedDeletionDate();

			if (plannedDeletionDate < minPossibleDeletionDate)
			{
				plannedDeletionDate = minPossibleDeletionDate;
			}

			return new CompanyToDelete(
				export.CompanyId,
				organizationOrNetworkId: organizationOrNetworkId,
				companyName: export.CompanyName,
				reason: CompanyToDeleteReason.CompanyTransferExport,
				plannedDeletionDate);
		}

		/// <summary>
		/// Throws for values below 1; null falls back to the configured days until deletion starts.
		/// </summary>
		private static DateTimeOffset CalculatePlannedDeletionDate(int? daysUntilCompanyDeletionStarts = null)
		{
			if (daysUntilCompanyDeletionStarts < 1)
			{
				throw new ArgumentOutOfRangeException(
					nameof(daysUntilCompanyDeletionStarts),
					$"Parameter has wrong value '{daysUntilCompanyDeletionStarts}'.");
			}

			return SystemTime.UtcNowOffset
				.AddDays(daysUntilCompanyDeletionStarts ?? CompanyToDeleteHelper.GetDaysUntilCompanyDeletionStarts());
		}
	}
}
