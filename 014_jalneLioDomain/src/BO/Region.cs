/*
 * A soft-deletable region that belongs to an organization and carries an external id, a name and
 * an optional external revision.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using JetBrains.Annotations;

// ReSharper disable once CheckNamespace
namespace jalneLio.Domain.BO
{
	public class Region : BaseEntity, ILogicallyDeletable, IOrganizationLinkedEntity
	{
		[UsedImplicitly]
		protected Region()
		{
		}

		public Region(Organization organization)
		{
			this.Organization = organization;
		}

		public virtual string ExternalId { get; set; }

		public virtual string Name { get; set; }

		public virtual long? ExternalRevision { get; set; }

		/// <summary>
		/// The organization is fixed by the public constructor, and the protected setter stops
		/// outside code from rebinding it.
		/// </summary>
		public virtual Organization Organization { get; [UsedImplicitly] protected set; }

		/// <inheritdoc />
		public virtual bool IsDeleted { get; set; }

		/// <inheritdoc />
		public virtual DateTime? WhenDeleted { get; set; }
	}
}
