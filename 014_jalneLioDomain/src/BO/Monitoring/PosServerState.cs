/*
 * Persisted sync and command-exchange status of one POS, linked to an organization. The
 * constructor copies the reported timestamps and messages and works out the last successful sync
 * time when the caller does not pass one. The constructor does not set the operational sync
 * fields, the recreate and update flags, the last confirmed session or the sync priority. Those
 * start at their type defaults and are filled in through public setters.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Monitoring
{
	public class PosServerState : BaseEntity, IOrganizationLinkedEntity
	{
		protected PosServerState()
		{ }

		public PosServerState(Organization organization, Guid posId, string machineName, string assemblyVersion, int contractsVersion, DateTime? lastSyncExchangeTime,
			DateTime? lastSyncSuccessExchangeTime, DateTime? lastSyncErrorExchangeTime, string lastSyncErrorExchangeMessage, DateTime? lastGetCommandsExchangeTime,
			DateTime? lastGetCommandsErrorExchangeTime, string lastGetCommandsErrorExchangeMessage, DateTime lastUpdateTime)
		{
			Organization = organization;
			// Organization must not be null, because its Id is read here; OrganizationId keeps a
			// copy of that id next to the reference.
			OrganizationId = organization.Id;
			PosId = posId;
			MachineName = machineName;
			AssemblyVersion = assemblyVersion;
			ContractsVersion = contractsVersion;
			LastSyncExchangeTime = lastSyncExchangeTime;
			LastSyncErrorExchangeTime = lastSyncErrorExchangeTime;
			LastSyncErrorExchangeMessage = lastSyncErrorExchangeMessage;
			LastGetCommandsExchangeTime = lastGetCommandsExchangeTime;
			LastGetCommandsErrorExchangeTime = lastGetCommandsErrorExchangeTime;
			LastGetCommandsErrorExchangeMessage = lastGetCommandsErrorExchangeMessage;
			LastUpdateTime = lastUpdateTime;

			// A success time passed by the caller wins; otherwise a sync counts as successful only
			// if it is strictly later than the last error. For example, sync at 10:05 with an
			// error at 10:00 gives success 10:05. Sync at 10:00 with an error at 10:05, or both at
			// 10:00, leaves success null. A sync with no error time gives success, and no sync
			// time leaves it null.
			if (lastSyncSuccessExchangeTime.HasValue)
			{
				LastSyncSuccessExchangeTime = lastSyncSuccessExchangeTime;
			}
			else
			{
				if (lastSyncExchangeTime.HasValue && (!lastSyncErrorExchangeTime.HasValue || lastSyncExchangeTime > lastSyncErrorExchangeTime))
				{
					LastSyncSuccessExchangeTime = lastSyncExchangeTime;
				}
			}
		}

		public virtual Organization Organization { get; protected set; }
		public virtual Guid OrganizationId { get; protected set; }
		public virtual Guid PosId { get; protected set; }
		public virtual string MachineName { get; protected set; }

		public virtual string AssemblyVersion { get; set; }
		public virtual DateTime LastUpdateTime { get; set; }
		public virtual int ContractsVersion { get; set; }

		public virtual DateTime? LastSyncExchangeTime { get; set; }
		public virtual DateTime? LastSyncSuccessExchangeTime { get; set; }
		public virtual DateTime? LastSyncErrorExchangeTime { get; set; }
		public virtual string LastSyncErrorExchangeMessage { get; set; }

		public virtual DateTime? LastSyncOperationalExchangeTime { get; set; }
		public virtual DateTime? LastSyncOperationalErrorExchangeTime { get; set; }
		public virtual string LastSyncOperationalErrorExchangeMessage { get; set; }

		public virtual DateTime? LastGetCommandsExchangeTime { get; set; }
		public virtual DateTime? LastGetCommandsErrorExchangeTime { get; set; }
		public virtual string LastGetCommandsErrorExchangeMessage { get; set; }
		public virtual bool DatabaseShouldBeRecreated { get; set; }
		public virtual bool ShouldBeUpdated { get; set; }
		public virtual Guid? LastConfirmedSessionId { get; set; }
		public virtual RequestPriority SyncPriority { get; set; }

		/// <summary>
		/// Identifies the state by Id only.
		/// </summary>
		public override string ToString()
		{
			return $"PosServerState with Id = {Id}";
		}
	}
}
