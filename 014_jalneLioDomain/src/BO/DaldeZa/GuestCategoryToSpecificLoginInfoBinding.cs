/*
 * Binds a guest category to a specific login info that must belong to the same company. At
 * construction the login info's Id and LoginEntryId are copied into their own properties.
 */
using jalneLio.Common.Domain;
using System;

namespace jalneLio.Domain.BO.DaldeZa
{
    [CompanyExportFileName("GcToSliBinding")]
    public class GuestCategoryToSpecificLoginInfoBinding : BaseGuestCategoryBinding, ICompanyExportEntity
    {
        [CompanyExportIgnore]
        public virtual SpecificLoginInfo Link { get; protected set; }
        
        [CompanyExportIgnore]
        public override Guid LinkId => Link.Id;

        public virtual Guid SpecificLoginInfoId { get; protected set; }
        public virtual Guid LoginEntryId { get; protected set; }

        protected GuestCategoryToSpecificLoginInfoBinding() {}

        public GuestCategoryToSpecificLoginInfoBinding(SpecificLoginInfo link, GuestCategory category)
            : base(category)
        {
            // The base constructor has already stored the category; this check rejects a login
            // info from another company before any link field is set.
            if (link.CompanyId != category.CompanyId)
                throw new ArgumentException($"Guest category companyId ({category.CompanyId}) is not equal to SpecificLoginInfo's ({link.CompanyId}).");

            Link = link;
            SpecificLoginInfoId = link.Id;
            LoginEntryId = link.LoginEntryId;
        }
    }
}
