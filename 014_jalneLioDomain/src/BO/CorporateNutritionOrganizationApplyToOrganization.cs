/*
 * Pairs one CorporateNutritionOrganization with one Organization as a revisioned entity. The
 * attribute sets the file name used when this entity is exported per company.
 */
namespace jalneLio.Domain.BO
{
    using Common.Domain;
    using Common.Domain.BO.DB;

    [CompanyExportFileName("CnoApplyToOrganization")]
    public class CorporateNutritionOrganizationApplyToOrganization : BaseRevisionEntity, IOrganizationLinkedEntity, ICompanyExportEntity
    {
        protected CorporateNutritionOrganizationApplyToOrganization()
        {
        }

        /// <summary>
        /// Both links are stored as given, with no null checks.
        /// </summary>
        public CorporateNutritionOrganizationApplyToOrganization(CorporateNutritionOrganization corporateNutritionOrganization, Organization organization)
        {
            this.Organization = organization;
            this.CorporateNutritionOrganization = corporateNutritionOrganization;
        }

        public virtual CorporateNutritionOrganization CorporateNutritionOrganization { get; set; }

        public virtual Organization Organization { get; set; }
    }
}
