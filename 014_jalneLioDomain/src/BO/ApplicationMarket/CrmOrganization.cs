/*
 * Persisted CRM extract of an organization that holds its e-mail string and is linked one to one
 * with that organization.
 */
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
namespace jalneLio.Domain.BO.ApplicationMarket
{
    /// <inheritdoc />
    /// <summary>
    /// Extract of organization data used in CRM module.
    /// </summary>
    public class CrmOrganization : BaseRevisionEntity, IOrganizationOneToOneLinkedEntity, ICompanyExportEntity
    {
        protected CrmOrganization()
        { }

        /// <inheritdoc />
        public CrmOrganization(Organization organization, string emails)
        {
            // Reusing the organization's Id as this entity's key keeps the one-to-one link: both
            // records share one identifier.
            Id = organization.Id;
            Organization = organization;
            Emails = emails;
        }

        [CompanyExportIgnore("Not exists in db.")]
        public virtual Organization Organization { get; set; }

        public virtual string Emails { get; set; }
    }
}
