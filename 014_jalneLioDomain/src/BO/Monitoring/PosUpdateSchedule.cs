/*
 * Planned update of one POS server state from a current version to a target version.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Monitoring
{
	public class PosUpdateSchedule : BaseEntity
	{
		protected PosUpdateSchedule()
		{ }

		/// <summary>
		/// WhenCreated is stamped from SystemTime.Now, while WhenPlanned comes from the caller.
		/// WhenProcessed and Details stay null until set, and the versions and the two times cannot
		/// be changed afterwards from outside the class hierarchy.
		/// </summary>
		public PosUpdateSchedule(PosServerState posServerState, DateTime whenPlanned, string currentVersion, string targetVersion)
		{
			WhenCreated = SystemTime.Now;
			PosServerState = posServerState;
			WhenPlanned = whenPlanned;
			CurrentVersion = currentVersion;
			TargetVersion = targetVersion;
		}

		public virtual PosServerState PosServerState { get; set; }
		public virtual DateTime WhenCreated { get; protected set; }
		public virtual DateTime WhenPlanned { get; protected set; }
		public virtual DateTime? WhenProcessed { get; set; }
		public virtual string CurrentVersion { get; protected set; }
		public virtual string TargetVersion { get; protected set; }
		public virtual string Details { get; set; }
	}
}
