/*
 * A soft-deletable street that belongs to an organization. It is created with an external id and
 * then kept current through the Update overloads, which report whether anything changed. The
 * five-argument overload runs the three-argument one first, then compares the classifier. It
 * stores the new external revision only when some field changed.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO
{
	public class Street : BaseEntity, ILogicallyDeletable, IOrganizationLinkedEntity
	{
		[UsedImplicitly]
		protected Street()
		{
		}

		public Street(Organization organization, string externalId)
		{
			Organization = organization;
			ExternalId = externalId;
		}

		public virtual string ExternalId { get; [UsedImplicitly] protected set; }

		public virtual string Name { get; [UsedImplicitly] protected set; }

		public virtual Guid? CityId { get; [UsedImplicitly] protected set; }

		[NotNull]
		// ReSharper disable once UnusedAutoPropertyAccessor.Local
		protected virtual City City { get; set; }

		[NotNull]
		public virtual Organization Organization { get; [UsedImplicitly] protected set; }

		public virtual string ClassifierId { get; [UsedImplicitly] protected set; }

		public virtual long? ExternalRevision { get; [UsedImplicitly] protected set; }

		public virtual bool Update(string name, bool isDeleted, City city)
		{
			var somethingHasChanged = false;
			if (Name != name) {
				Name = name;
				somethingHasChanged = true;
			}
			if (IsDeleted != isDeleted) {
				this.MarkDeleted(isDeleted);
				somethingHasChanged = true;
			}
			// Cities are compared by id. A null city clears both City and CityId, and a different
			// instance with the same id counts as no change.
			if (CityId != city?.Id) {
				City = city;
				CityId = city?.Id;
				somethingHasChanged = true;
			}
			return somethingHasChanged;
		}

		public virtual bool Update(string name, bool isDeleted, City city, string classifierId, long? externalRevision)
		{
			var somethingHasChanged = Update(name, isDeleted, city);
			if (ClassifierId != classifierId) {
				ClassifierId = classifierId;
				somethingHasChanged = true;
			}
			// The external revision alone never counts as a change. For example, if the name,
			// deletion state, city and classifier all match but the revision is new, the method
			// returns false and keeps the old revision.
			if (somethingHasChanged) {
				if (ExternalRevision != externalRevision) {
					ExternalRevision = externalRevision;
				}
			}
			return somethingHasChanged;
		}


        /// <inheritdoc />
        public virtual bool IsDeleted { get; set; }

        /// <inheritdoc />
        public virtual System.DateTime? WhenDeleted { get; set; }
    }
}
