/*
 * A persisted audit event with a type, an optional organization and network, an entity name, a
 * description, and system and local timestamps. Both public constructors reject a type that is not
 * a defined SystemEventType member. They set local and system time to the same value: the one
 * given, or else the current time. The second constructor takes both links from one
 * OrganizationOrNetwork and leaves them null when that argument is null.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.SystemEvents
{
	[Serializable]
	public class SystemEvent : BaseEntity, IOrganizationAndNetworkLinkedToBothEntity
	{
		#region Fields
		private Organization organization;
		private Network network;
		private string entityName;
		private string description;
		private SystemEventType type;
		/// <summary>
		/// These fields are protected, so subclasses can set the timestamps directly.
		/// </summary>
		protected DateTimeOffset systemTime;
		protected DateTimeOffset localTime;
		private bool auditAll;
		#endregion

		#region Properties
		public virtual bool AuditAll
		{
			get { return auditAll; }
			set { auditAll = value; }
		}

		#endregion

		/// <summary>
		/// Leaves the type and both timestamps at their default values.
		/// </summary>
		protected SystemEvent() {}

		public SystemEvent(
			SystemEventType type,
			Organization organization = null,
			Network network = null,
			string entityName = null,
			bool auditAll = false,
			string description = null,
			DateTimeOffset? systemTime = null)
		{
			// Enum.IsDefined rejects any integer cast to the enum that does not match a named
			// member.
			if(!Enum.IsDefined(typeof (SystemEventType), type))
			{
				throw new ArgumentOutOfRangeException(nameof(type));
			}

			this.entityName = entityName;
			this.organization = organization;
			// With systemTime null, both fields get the same NowOffset value. LocalTime can be
			// changed later through its setter.
			this.localTime = this.systemTime = systemTime ?? jalneLio.Common.SystemTime.NowOffset;
			this.network = network;
			this.type = type;
			this.description = description;
			this.auditAll = auditAll;
		}

		public SystemEvent(
			SystemEventType type,
			OrganizationOrNetwork organizationOrNetwork,
			string entityName = null,
			bool auditAll = false,
			string description = null,
			DateTimeOffset? systemTime = null)
		{
			if(!Enum.IsDefined(typeof (SystemEventType), type))
			{
				throw new ArgumentOutOfRangeException(nameof(type));
			}

			this.entityName = entityName;
			this.organization = organizationOrNetwork?.Organization;
			this.localTime = this.systemTime = systemTime ?? jalneLio.Common.SystemTime.NowOffset;
			this.network = organizationOrNetwork?.Network;
			this.type = type;
			this.description = description;
			this.auditAll = auditAll;
		}

		public virtual string EntityName
		{
			get { return entityName; }
			set { entityName = value; }
		}

		public virtual string Description
		{
			get { return description; }
			set { description = value; }
		}

		public virtual Organization Organization
		{
			get { return organization; }
			set { organization = value; }
		}

		public virtual Network Network
		{
			get { return network; }
			set { network = value; }
		}

		public virtual SystemEventType Type
		{
			get { return type; }
			set { type = value; }
		}

		public virtual DateTimeOffset SystemTime
		{
			get { return systemTime; }
			set { systemTime = value; }
		}

		public virtual DateTimeOffset LocalTime
		{
			get { return localTime; }
			set { localTime = value; }
		}

		[Obsolete]
		public virtual bool? IsSent { get; set; }

		public virtual SystemEventSendingStatus? SendingStatus { get; set; }

	}
}
