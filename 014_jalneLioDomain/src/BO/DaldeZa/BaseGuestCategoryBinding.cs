/*
 * Base for bindings between a guest category and some other entity, whose id each subclass exposes
 * through LinkId. The constructor stores the category and copies its Id. Equality and hashing go
 * by the entity Id, and the company properties are all read through GuestCategory.
 */
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using System;

namespace jalneLio.Domain.BO.DaldeZa
{
    public abstract class BaseGuestCategoryBinding : BaseRevisionEntity, ILogicallyDeletable, IEvreRiaCompanyEntity
    {
        [CompanyExportIgnore]
        public abstract Guid LinkId { get; }

        public virtual GuestCategory GuestCategory { get; protected set; }
        public virtual Guid GuestCategoryId { get; protected set; }

        protected BaseGuestCategoryBinding() {}

        /// <summary>
        /// category must be non-null, because its Id is copied here so that GuestCategoryId is set
        /// along with the navigation property.
        /// </summary>
        protected BaseGuestCategoryBinding(GuestCategory category)
        {
            GuestCategory = category;
            GuestCategoryId = category.Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Any BaseEntity with the same Id counts as equal, whatever its concrete type.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            var other = obj as BaseEntity;
            return other != null && Id.Equals(other.Id);
        }

        #region ILogicallyDeletable

        public virtual bool IsDeleted { get; set; }

        [CompanyExportIgnore("Not exist in db.")]
        public virtual DateTime? WhenDeleted { get; set; }

        #endregion

        #region IEvreRiaCompanyEntity

        /// <summary>
        /// These three properties read through GuestCategory, so they need it to be non-null.
        /// </summary>
        [CompanyExportIgnore]
        public virtual Guid OrganizationNetworkId => GuestCategory.Company.OrganizationOrNetworkId;

        [CompanyExportIgnore]
        public virtual short CompanyId => GuestCategory.CompanyId;

        [CompanyExportIgnore]
        public virtual Company Company => GuestCategory.Company;

        #endregion

    }
}
