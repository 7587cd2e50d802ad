/*
 * Tracks one company's export as an entity: a phase status, the state of the last packet sent,
 * retry counters and the last error. Packet events drive it. UpdateLastSentPacketInfo records a
 * send, UpdateExportStatusOnPacketSent or UpdateExportStatusOnNothingToSend advance Status, and
 * SetLastSentPacketWasImported or SetPacketImportError record the outcome. The static status sets
 * are shared by the guard checks in IsInNonExecutableStatus, PauseExport and
 * RestoreStatusFromFailed. Transitions the current Status doesn't allow throw
 * InvalidOperationException, and the counters are reset on import, restore and resume.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.CompanyExport
{
	public class CompanyExport : BaseEntity, ILogicallyDeletable, ILogicallyDeletableReadonly, ICompanyIdLinkedEntity
	{
		/// <summary>
		/// Part of NonExecutableStatuses; UpdateExportStatusOnPacketSent and
		/// UpdateExportStatusOnPacketImported throw for each of these.
		/// </summary>
		public static readonly CompanyExportStatus[] ReservedStatuses = new[]
		{
			CompanyExportStatus.ReservedForIntegrator,
			CompanyExportStatus.ReservedForRabbit,
			CompanyExportStatus.ReservedForEvolutionDM
		};

		/// <summary>
		/// Terminal states. PauseExport refuses them, and they form the first part of
		/// NonExecutableStatuses.
		/// </summary>
		public static readonly CompanyExportStatus[] InactiveStatuses = new[]
		{
			CompanyExportStatus.Aborted,
			CompanyExportStatus.Completed,
			CompanyExportStatus.Cancelled
		};

		public static readonly CompanyExportStatus[] CancelledOrAbortedStatuses =
			new[] {CompanyExportStatus.Aborted, CompanyExportStatus.Cancelled};

		/// <summary>
		/// Only these three can be undone by RestoreStatusFromFailed, each of which maps back to
		/// the phase it failed from.
		/// </summary>
		public static readonly CompanyExportStatus[] FailedButCanBeRestoredStatuses = new[]
		{
			CompanyExportStatus.Failed,
			CompanyExportStatus.FailedFinalization,
			CompanyExportStatus.FailedExportFromOverseer
		};

		public static readonly CompanyExportStatus[] PausedStatuses = new[]
		{
			CompanyExportStatus.Paused,
		};

		/// <summary>
		/// FailedAllowance is added on its own because it isn't in FailedButCanBeRestoredStatuses,
		/// so it is non-executable but can't be restored.
		/// </summary>
		public static readonly CompanyExportStatus[] NonExecutableStatuses =
			InactiveStatuses
				.Concat(PausedStatuses)
				.Concat(FailedButCanBeRestoredStatuses)
				.Concat(new[] { CompanyExportStatus.FailedAllowance })
				.Concat(ReservedStatuses)
				.ToArray();

		/// <summary>
		/// Hash copy for constant-time lookups in IsInNonExecutableStatus. It must stay below
		/// NonExecutableStatuses, because static fields initialise in textual order and the array
		/// would still be null otherwise.
		/// </summary>
		public static readonly HashSet<CompanyExportStatus> NonExecutableStatusesHashSet =
			new HashSet<CompanyExportStatus>(NonExecutableStatuses);

		/// <summary>
		/// AllDataSent and InProgress, two of the statuses that PauseExport accepts.
		/// </summary>
		public static readonly CompanyExportStatus[] CanBePausedStatuses = new[]
		{
			CompanyExportStatus.AllDataSent,
			CompanyExportStatus.InProgress
		};

		/// <summary>
		/// PauseExport rejects these: NotDefined plus the allowance and finalization exchange
		/// states.
		/// </summary>
		public static readonly HashSet<CompanyExportStatus> InitialOrFinalStatuses = new HashSet<CompanyExportStatus>
		{
			CompanyExportStatus.NotDefined,
			CompanyExportStatus.InAllowance,
			CompanyExportStatus.FailedAllowance,
			CompanyExportStatus.InFinalization,
			CompanyExportStatus.FinalizationCompleted,
			CompanyExportStatus.FailedFinalization,
			CompanyExportStatus.ReadyForAllowance,
			CompanyExportStatus.AllowanceExportCompleted,
			CompanyExportStatus.FailedExportFromOverseer
		};

		protected CompanyExport()
		{
		}

		/// <summary>
		/// Reads Id and OrganizationOrNetworkId from company, so company must be non-null; the
		/// Company object itself isn't kept.
		/// </summary>
		public CompanyExport(Guid id, Company company, string companyName, DateTimeOffset whenCreated, string importServerName) : this(
			id, company.Id, companyName, company.OrganizationOrNetworkId, whenCreated, importServerName)
		{
		}

		/// <summary>
		/// Starts at NotDefined with empty packet ids, so the first recorded send moves Status to
		/// InAllowance, and IsSendPacketTtlExpired reports true until a packet is recorded.
		/// </summary>
		public CompanyExport(Guid id, short companyId, string companyName, Guid organizationOrNetworkId,
			DateTimeOffset whenCreated, string importServerName) : base(id)
		{
			CompanyId = companyId;
			CompanyName = companyName;
			OrganizationOrNetworkId = organizationOrNetworkId;

			WhenCreated = whenCreated;

			ImportServerName = importServerName;

			LastSentPacketId = Guid.Empty;
			LastSendDate = null;

			ConfirmedPacketId = Guid.Empty;
			LastConfirmedDate = null;

			IsDeleted = false;
			WhenDeleted = null;

			Status = CompanyExportStatus.NotDefined;
			PacketStatus = CompanyExportPacketStatus.NotDefined;

			WhenCompleted = null;
		}


		public virtual short CompanyId { get; protected set; }

		public virtual string CompanyName { get; protected set; }


		public virtual Guid? OrganizationOrNetworkId { get; protected set; }


		public virtual DateTimeOffset WhenCreated { get; protected set; }

		public virtual string ImportServerName { get; protected set; }

		/// <summary>
		/// Guid.Empty means no packet has been recorded, either since creation or since
		/// ResumeExportFromCompletedStatus.
		/// </summary>
		public virtual Guid LastSentPacketId { get; protected set; }
		public virtual DateTimeOffset? LastSendDate { get; protected set; }

		/// <summary>
		/// Copied from LastSentPacketId and LastSendDate when an import is confirmed.
		/// </summary>
		public virtual Guid ConfirmedPacketId { get; protected set; }
		public virtual DateTimeOffset? LastConfirmedDate { get; protected set; }

		public virtual CompanyExportStatus Status { get; protected set; }

		public virtual CompanyExportPacketStatus PacketStatus { get; protected set; }

		/// <summary>
		/// Incremented once per recorded send and zeroed on import, restore and resume.
		/// </summary>
		public virtual int SendTryCount { get; set; }
		/// <summary>
		/// Raised by each ToBeRepeated packet status and zeroed by most other packet statuses.
		/// </summary>
		public virtual int CheckTryCount { get; set; }
		/// <summary>
		/// Raised by each Failed packet status. It is cleared on import, restore and resume, and by
		/// the two completion packet statuses.
		/// </summary>
		public virtual int FailCount { get; set; }

		public virtual string LastErrorMessage { get; protected set; }
		public virtual DateTimeOffset? LastErrorDate { get; protected set; }
		public virtual Guid LastErrorPacketId { get; protected set; }

		public virtual bool IsDeleted { get; set; }
		public virtual DateTime? WhenDeleted { get; set; }

		public virtual DateTimeOffset? WhenCompleted { get; protected set; }

		public virtual DateTimeOffset? LastJobCompletedAt { get; set; }

		public virtual bool IsLongRunning { get; set; }

		public virtual bool IsInNonExecutableStatus => NonExecutableStatusesHashSet.Contains(Status);


		/// <summary>
		/// Example: a packet sent 10 minutes ago with a 5-minute packetTtl gives 15 minus 5... more
		/// precisely, an age of 10 minutes exceeds the 5-minute TTL, so the result is true.
		/// </summary>
		public virtual bool IsSendPacketTtlExpired(TimeSpan packetTtl)
		{
			if (LastSentPacketId == Guid.Empty)
				return true; // pessimistic answer: can't tell when the packet was sent
			// LastSendDate is nullable, so the difference is a nullable TimeSpan, and a null
			// difference compares as false.
			var currentSendTtl = SystemTime.NowOffset - LastSendDate;
			return currentSendTtl > packetTtl;
		}

		/// <summary>
		/// Records only the send itself. Status is moved separately by
		/// UpdateExportStatusOnPacketSent.
		/// </summary>
		public virtual void UpdateLastSentPacketInfo(DateTimeOffset lastSendDate, Guid packetId)
		{
			LastSendDate = lastSendDate;
			LastSentPacketId = packetId;
			PacketStatus = CompanyExportPacketStatus.Sent;
			SendTryCount++;
		}


		/// <summary>
		/// The sent packet becomes the confirmed one only if a send was recorded. All three
		/// counters clear so the next packet starts without earlier retries.
		/// </summary>
		public virtual void SetLastSentPacketWasImported()
		{
			if (LastSentPacketId != Guid.Empty)
			{
				LastConfirmedDate = LastSendDate;
				ConfirmedPacketId = LastSentPacketId;
			}

			PacketStatus = CompanyExportPacketStatus.Imported;
			SendTryCount = 0;
			CheckTryCount = 0;
			FailCount = 0;
		}


		/// <summary>
		/// Marks the packet Failed without touching FailCount or Status; UpdatePacketStatus(Failed)
		/// and UpdateExportStatusOnPacketImportFailed handle those.
		/// </summary>
		public virtual void SetPacketImportError(string errorMessage, Guid packetId)
		{
			LastErrorMessage = errorMessage;
			LastErrorPacketId = packetId;
			LastErrorDate = SystemTime.NowOffset;
			PacketStatus = CompanyExportPacketStatus.Failed;
		}

		/// <summary>
		/// Unlike SetPacketImportError, this leaves PacketStatus and LastErrorPacketId unchanged.
		/// </summary>
		public virtual void SetExportError(string errorMessage)
		{
			LastErrorMessage = errorMessage;
			LastErrorDate = SystemTime.NowOffset;
		}

		/// <summary>
		/// Maps the failing phase to its own failure status so RestoreStatusFromFailed can return
		/// to that phase. For example, InFinalization becomes FailedFinalization, which restores to
		/// InFinalization. InAllowance becomes FailedAllowance, which can't be restored.
		/// </summary>
		public virtual void SetStatusFailed()
		{
			switch (Status)
			{
				case CompanyExportStatus.InAllowance:
					Status = CompanyExportStatus.FailedAllowance;
					break;
				case CompanyExportStatus.InFinalization:
					Status = CompanyExportStatus.FailedFinalization;
					break;
				case CompanyExportStatus.ReadyForAllowance:
				case CompanyExportStatus.AllowanceExportCompleted:
					Status = CompanyExportStatus.FailedExportFromOverseer;
					break;
				// Every other status, terminal ones included, becomes plain Failed.
				default:
					Status = CompanyExportStatus.Failed;
					break;
			}
		}

		public virtual void SetStatusAllDataSent()
		{
			// An export already in finalization is not moved back to AllDataSent.
			if (Status != CompanyExportStatus.InFinalization)
				Status = CompanyExportStatus.AllDataSent;
		}

		public virtual void SetStatusCompletedNeedSendAllowance()
		{
			Status = CompanyExportStatus.ReadyForAllowance;
		}

		public virtual void SetStatusCompleted()
		{
			Status = CompanyExportStatus.Completed;
			// Uses the UTC clock, while the error and TTL code reads SystemTime.NowOffset.
			WhenCompleted = SystemTime.UtcNowOffset;
		}

		public virtual void SetStatusToFinalization()
		{
			Status = CompanyExportStatus.InFinalization;
		}


		/// <summary>
		/// Finalization can start only once all data has been sent.
		/// </summary>
		public virtual bool CanFinalizeExport => Status == CompanyExportStatus.AllDataSent;

		/// <summary>
		/// Failed goes back to InProgress, FailedFinalization to InFinalization, and
		/// FailedExportFromOverseer to ReadyForAllowance. Packet status and counters reset so the
		/// restored phase starts afresh.
		/// </summary>
		public virtual void RestoreStatusFromFailed()
		{
			if (!FailedButCanBeRestoredStatuses.Contains(Status))
			{
				throw new InvalidOperationException(
					$"Export status should be one of [{FailedButCanBeRestoredStatuses.JoinWithComma()}] before reset, but was {Status}.");
			}

			switch (Status)
			{
				case CompanyExportStatus.Failed:
					Status = CompanyExportStatus.InProgress;
					break;

				case CompanyExportStatus.FailedFinalization:
					Status = CompanyExportStatus.InFinalization;
					break;

				// After the guard, only FailedExportFromOverseer can reach this branch.
				default:
					Status = CompanyExportStatus.ReadyForAllowance;
					break;
			}

			PacketStatus = CompanyExportPacketStatus.NotDefined;
			SendTryCount = 0;
			FailCount = 0;

			CheckTryCount = 0;
		}

		public virtual void PauseExport()
		{
			// Pausing is allowed by exclusion rather than by CanBePausedStatuses. For example,
			// InProgress, AllDataSent and Failed pass both checks.
			if (Status == CompanyExportStatus.Paused || InactiveStatuses.Contains(Status))
				throw new InvalidOperationException($"Export can't be paused in inactive statuses. Current status: {Status}.");

			if (InitialOrFinalStatuses.Contains(Status))
				throw new InvalidOperationException($"Export can't be paused in initial or final data exchange states. Abort it instead. Current status: {Status}.");

			Status = CompanyExportStatus.Paused;
		}

		public virtual void ResumeExport()
		{
			if (Status != CompanyExportStatus.Paused)
				throw new InvalidOperationException($"Export can be resumed only from paused status. Current status: {Status}.");

			// Always returns to InProgress, whatever phase was paused.
			Status = CompanyExportStatus.InProgress;
			SendTryCount = 0;
			FailCount = 0;
			CheckTryCount = 0;
		}

		public virtual void ResumeExportFromCompletedStatus()
		{
			if (Status != CompanyExportStatus.Completed)
				throw new InvalidOperationException($"Export status must be {nameof(CompanyExportStatus.Completed)} to resume. Current status: {Status}.");

			// Calls MarkDeleted(false) before resetting. Clearing LastSentPacketId makes
			// IsSendPacketTtlExpired return true, and makes SetLastSentPacketWasImported skip the
			// confirmed-packet copy until a new send is recorded.
			this.MarkDeleted(false);
			SendTryCount = 0;
			FailCount = 0;
			LastSentPacketId = Guid.Empty;
			CheckTryCount = 0;

			Status = CompanyExportStatus.InProgress;
			PacketStatus = CompanyExportPacketStatus.NotDefined;
		}

		/// <summary>
		/// Aborting and cancelling both call MarkDeleted(true). ResumeExportFromCompletedStatus is
		/// the shown path that calls it with false.
		/// </summary>
		public virtual void SetStatusAborted()
		{
			Status = CompanyExportStatus.Aborted;
			this.MarkDeleted(true);
		}

		public virtual void SetStatusManualCancelled()
		{
			Status = CompanyExportStatus.Cancelled;
			this.MarkDeleted(true);
		}

		/// <summary>
		/// Adjusts counters for each packet status. For example, three ToBeRepeated calls leave
		/// CheckTryCount at 3, and a following Failed zeroes it and raises FailCount by one.
		/// Imported must go through SetLastSentPacketWasImported, which also records the confirmed
		/// packet.
		/// </summary>
		public virtual void UpdatePacketStatus(CompanyExportPacketStatus packetStatus)
		{
			switch (packetStatus)
			{
				case CompanyExportPacketStatus.Sent:
				case CompanyExportPacketStatus.NotDefined:
				case CompanyExportPacketStatus.AlreadyRegistered:
					CheckTryCount = 0;
					break;

				case CompanyExportPacketStatus.WaitingToBePulled:
					break;

				case CompanyExportPacketStatus.Imported:
					throw new InvalidOperationException($"Use {nameof(SetLastSentPacketWasImported)} to set Imported status.");

				case CompanyExportPacketStatus.Failed:
					CheckTryCount = 0;
					FailCount++;
					break;

				case CompanyExportPacketStatus.ToBeRepeated:
					CheckTryCount++;
					break;

				case CompanyExportPacketStatus.FinalizationCompleted:
				case CompanyExportPacketStatus.AllowanceExportCompleted:
					CheckTryCount = 0;
					FailCount = 0;
					SendTryCount = 0;
					break;

				default:
					throw new ArgumentOutOfRangeException(nameof(packetStatus), packetStatus, null);
			}

			// Reached only by the cases that don't throw, so the status is stored after its
			// counters are adjusted.
			PacketStatus = packetStatus;
		}

		/// <summary>
		/// The only transition is InAllowance to InProgress. Active states stay as they are, and
		/// the listed end or failure states throw. Unlisted statuses such as
		/// FailedExportFromOverseer reach the default branch and throw ArgumentOutOfRangeException.
		/// </summary>
		public virtual void UpdateExportStatusOnPacketImported()
		{
			switch (Status)
			{
				case CompanyExportStatus.InAllowance:
					Status = CompanyExportStatus.InProgress;
					break;

				case CompanyExportStatus.InProgress:
				case CompanyExportStatus.AllDataSent:
				case CompanyExportStatus.InFinalization:
				case CompanyExportStatus.Paused:
				case CompanyExportStatus.ReadyForAllowance:
					break;

				case CompanyExportStatus.NotDefined:
				case CompanyExportStatus.FinalizationCompleted:
				case CompanyExportStatus.Completed:
				case CompanyExportStatus.Failed:
				case CompanyExportStatus.Cancelled:
				case CompanyExportStatus.Aborted:
				case CompanyExportStatus.FailedAllowance:
				case CompanyExportStatus.FailedFinalization:
				case CompanyExportStatus.AllowanceExportCompleted:
				case CompanyExportStatus.ReservedForIntegrator:
				case CompanyExportStatus.ReservedForRabbit:
				case CompanyExportStatus.ReservedForEvolutionDM:
					throw new InvalidOperationException(
						$"Unexpected status {Status} for {nameof(UpdateExportStatusOnPacketImported)} method.");

				default:
					throw new ArgumentOutOfRangeException(nameof(Status),
						$"Unexpected status {Status} for {nameof(UpdateExportStatusOnPacketImported)} method.");
			}
		}

		/// <summary>
		/// The first send moves NotDefined to InAllowance. In InProgress, a full packet keeps the
		/// status, while a partial one means everything is sent and the status becomes AllDataSent.
		/// Failed returns to InProgress.
		/// </summary>
		public virtual void UpdateExportStatusOnPacketSent(bool isPacketFull)
		{
			switch (Status)
			{
				case CompanyExportStatus.NotDefined:
					Status = CompanyExportStatus.InAllowance;
					break;

				case CompanyExportStatus.InProgress:
					if (isPacketFull)
						// early stop
						break;
					Status = CompanyExportStatus.AllDataSent;
					break;

				case CompanyExportStatus.InAllowance:
				case CompanyExportStatus.AllDataSent:
				case CompanyExportStatus.InFinalization:
				case CompanyExportStatus.Paused:
				case CompanyExportStatus.ReadyForAllowance:
					break;

				case CompanyExportStatus.FinalizationCompleted:
				case CompanyExportStatus.Completed:
				case CompanyExportStatus.Cancelled:
				case CompanyExportStatus.Aborted:
				case CompanyExportStatus.FailedAllowance:
				case CompanyExportStatus.FailedFinalization:
				case CompanyExportStatus.AllowanceExportCompleted:
				case CompanyExportStatus.ReservedForIntegrator:
				case CompanyExportStatus.ReservedForRabbit:
				case CompanyExportStatus.ReservedForEvolutionDM:
					throw new InvalidOperationException(
						$"Unexpected status {Status} for {nameof(UpdateExportStatusOnPacketSent)} method.");

				case CompanyExportStatus.Failed:
					Status = CompanyExportStatus.InProgress;
					break;

				default:
					throw new ArgumentOutOfRangeException(nameof(Status),
						$"Unexpected status {Status} for {nameof(UpdateExportStatusOnPacketSent)} method.");
			}
		}

		/// <summary>
		/// Only InProgress changes; every other status is left as it is.
		/// </summary>
		public virtual void UpdateExportStatusOnNothingToSend()
		{
			switch (Status)
			{
				case CompanyExportStatus.InProgress:
					Status = CompanyExportStatus.AllDataSent;
					break;
			}
		}

		/// <summary>
		/// Only a failure in the allowance phase changes Status; other phases keep theirs.
		/// </summary>
		public virtual void UpdateExportStatusOnPacketImportFailed()
		{
			switch (Status)
			{
				case CompanyExportStatus.InAllowance:
					Status = CompanyExportStatus.FailedAllowance;
					break;
			}
		}


		/// <summary>
		/// Requires InFinalization. It clears the counters through SetLastSentPacketWasImported,
		/// then overwrites that method's Imported packet status with FinalizationCompleted.
		/// </summary>
		public virtual void UpdateOnFinalizationConfirmed()
		{
			if (Status != CompanyExportStatus.InFinalization)
				throw new InvalidOperationException(
					$"Unexpected status {Status} for {nameof(UpdateOnFinalizationConfirmed)} method.");
			SetLastSentPacketWasImported();
			PacketStatus = CompanyExportPacketStatus.FinalizationCompleted;
			Status = CompanyExportStatus.FinalizationCompleted;
		}

		/// <summary>
		/// Requires ReadyForAllowance. It confirms the packet the same way, then sets both statuses
		/// to AllowanceExportCompleted.
		/// </summary>
		public virtual void UpdateOnAllowanceConfirmed()
		{
			if (Status != CompanyExportStatus.ReadyForAllowance)
				throw new InvalidOperationException(
					$"Unexpected status {Status} for {nameof(UpdateOnAllowanceConfirmed)} method.");
			SetLastSentPacketWasImported();
			PacketStatus = CompanyExportPacketStatus.AllowanceExportCompleted;
			Status = CompanyExportStatus.AllowanceExportCompleted;
		}


		/// <summary>
		/// Returns null unless the status is Completed. Otherwise it falls back from WhenCompleted
		/// to WhenDeleted, then to LastConfirmedDate. For example, with WhenCompleted null and
		/// WhenDeleted set, the deletion time is returned.
		/// </summary>
		public virtual DateTimeOffset? GetCompletedTime()
		{
			if (Status != CompanyExportStatus.Completed)
				return null;
			return WhenCompleted ?? (WhenDeleted.HasValue ? new DateTimeOffset(WhenDeleted.Value) : LastConfirmedDate);
		}

		public override string ToString()
		{
			return $"Id: {Id} (companyId: {CompanyId}, companyName {CompanyName})";
		}
	}
}
