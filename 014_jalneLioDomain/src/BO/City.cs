/*
 * A city reference record that belongs to one organization and is keyed by an external id. Update
 * merges incoming values into it and reports whether anything changed.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO
{
	public class City : BaseEntity, ILogicallyDeletable, IOrganizationLinkedEntity
	{
		protected City()
		{
		}

		/// <summary>
		/// Создает новый город.
		/// </summary>
		/// <param name="organization">Организация-владелец.</param>
		/// <param name="externalId">Внешний идентификатор.</param>
		public City(Organization organization, string externalId)
		{
			Organization = organization;
			ExternalId = externalId;
		}

		public virtual string ExternalId { get; protected set; }

		public virtual string Name { get; set; }

		public virtual Organization Organization { get; protected set; }
		
		public virtual string ClassifierId { get; set; }
		
		public virtual string AdditionalInfo { get; set; }

		public virtual long? ExternalRevision { get; set; }
		
		/// <summary>
		/// Compares name, deletion flag, classifier id and additional info one by one, and returns
		/// true if any of them differed. ExternalRevision is copied only together with some other
		/// change, so a call where only the revision differs returns false and keeps the old
		/// revision.
		/// </summary>
		public virtual bool Update(string name, bool isDeleted, string classifierId, string additionalInfo, long? externalRevision) {
			var hasChanges = false;

			if (this.Name != name)
			{
				this.Name = name;
				hasChanges = true;
			}

			if (this.IsDeleted != isDeleted)
			{
				// Deletion goes through MarkDeleted instead of assigning IsDeleted directly.
				this.MarkDeleted(isDeleted);
				hasChanges = true;
			}

			if (this.ClassifierId != classifierId)
			{
				this.ClassifierId = classifierId;
				hasChanges = true;
			}

			if (this.AdditionalInfo != additionalInfo)
			{
				this.AdditionalInfo = additionalInfo;
				hasChanges = true;
			}

			if (hasChanges)
			{
				if (this.ExternalRevision != externalRevision)
				{
					this.ExternalRevision = externalRevision;
				}
			}

			return hasChanges;
		}

		public virtual bool IsDeleted { get; set; }

		public virtual DateTime? WhenDeleted { get; set; }
	}
}
