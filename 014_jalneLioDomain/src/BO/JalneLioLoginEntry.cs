/*
 * Represents a login entry whose identity is its Id. Equality and hash code both use only Id, and
 * LoginEntryId and its projection expose that same Id to code working through
 * ILoginEntryLinkedEntity.
 */
namespace jalneLio.Domain.BO
{
    using System;
    using NHibernate.Criterion;
    using Common.Domain;
    using Common.Domain.BO.DB;

    public class JalneLioLoginEntry : BaseSyncedRevisionEntity, ILoginEntryLinkedEntity, ICompanyExportEntity
    {
        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The cast accepts derived types, so a subclass instance with an equal Id also counts
            // as equal.
            var entity = obj as JalneLioLoginEntry;
            if (entity == null)
            {
                return false;
            }

            return this.Id.Equals(entity.Id);
        }

        #region Properties

        [CompanyExportIgnore]
        public virtual Guid LoginEntryId
        {
            get { return this.Id; }
            // The empty setter discards any value, so LoginEntryId always follows Id.
            protected set { }
        }

        /// <summary>
        /// Shared by all instances; it projects the Id property in criteria queries.
        /// </summary>
        private static readonly IProjection loginEntryIdProjection = Projections.Property<JalneLioLoginEntry>(le => le.Id);

        [CompanyExportIgnore]
        public virtual IProjection LoginEntryIdProjection
        {
            get { return loginEntryIdProjection; }
            protected set { }
        }
        #endregion

        public override string ToString()
        {
            return this.Id.ToString();
        }
    }
}
