/*
 * Stores a link from a pattern organization to an organization or network inside one company, as
 * plain ids. Every public constructor takes CompanyId from the pattern organization. The change
 * methods compare company ids before replacing the stored id. Both migration methods refuse to run
 * by throwing.
 */
namespace jalneLio.Domain.BO
{
    using System;

    using Common.Domain;
    using Common.Domain.BO.DB;

    /// <summary>
    /// Связь организации с шаблоном организации.
    /// </summary>
    public class PatternOrganizationLink: BaseRevisionEntity, ICompanyExportEntity, ICompanyIdLinkedEntity,
        IMigratableToNetwork
    {
        /// <summary>
        /// This constructor leaves CompanyId at 0 and both ids at Guid.Empty.
        /// </summary>
        protected PatternOrganizationLink()
        {
        }

        /// <summary>
        /// This links the pattern to itself: OrganizationId and OrganizationOrNetworkId both get
        /// the pattern's Id.
        /// </summary>
        public PatternOrganizationLink(Organization patternOrganization)
            : this(patternOrganization.CompanyId, patternOrganization.Id, patternOrganization.Id)
        {
        }

        /// <summary>
        /// The company comes from the pattern, and the target id is stored without checking which
        /// company it belongs to.
        /// </summary>
        public PatternOrganizationLink(Organization patternOrganization, Guid organizationOrNetworkId)
            : this(patternOrganization.CompanyId, patternOrganization.Id, organizationOrNetworkId)
        {
        }

        /// <summary>
        /// The values are assigned as given, with no validation.
        /// </summary>
        public PatternOrganizationLink(short companyId, Guid patternOrganizationId, Guid organizationOrNetworkId)
        {
            CompanyId = companyId;
            OrganizationId = patternOrganizationId;
            OrganizationOrNetworkId = organizationOrNetworkId;
        }

        #region Properties

        /// <summary>
        /// Идентификатор компании.
        /// </summary>
        public virtual short CompanyId { get; protected set; }

        /// <summary>
        /// Идентификатор организации.
        /// </summary>
        public virtual Guid OrganizationId { get; protected set; }

        /// <summary>
        /// Идентификатор организации или сети.
        /// </summary>
        public virtual Guid OrganizationOrNetworkId { get; protected set; }

        #endregion

        #region Object Members

        public override string ToString()
        {
            // For example, this gives "id:…, companyId: 5, organizationId: …, orgOrNetId: …".
            return $"id:{Id}, companyId: {CompanyId}, organizationId: {OrganizationId}, orgOrNetId: {OrganizationOrNetworkId}";
        }
        #endregion

        #region Methods

        public virtual void MigrateToCompany(Company company)
        {
            // This throws NotSupportedException unconditionally, so the link is never moved by
            // migration calls.
            throw new NotSupportedException("This method shouldn't be used.");
        }

        public virtual void MigrateToNetwork(Network network)
        {
            // Like MigrateToCompany, this always throws, whatever network is passed.
            throw new NotSupportedException("This method shouldn't be used.");
        }

        /// <summary>
        /// Изменить шаблон организации.
        /// </summary>
        public virtual void ChangePatternOrganization(Organization newPatternOrganization)
        {
            // The link must stay within its company; on a mismatch it throws and OrganizationId
            // stays unchanged.
            if (CompanyId != newPatternOrganization.CompanyId)
            {
                throw new InvalidOperationException(
                    $"Current companyId {CompanyId} differs from new pattern organization companyId {newPatternOrganization}");
            }

            OrganizationId = newPatternOrganization.Id;
        }

        /// <summary>
        /// Изменить ссылку на организацию или сеть.
        /// </summary>
        public virtual void ChangeOrganizationOrNetworkId(Network network)
        {
            // The same company check applies; only a network can be set here, and
            // OrganizationOrNetworkId then becomes network.Id.
            if (CompanyId != network.CompanyId)
            {
                throw new InvalidOperationException(
                    $"Current companyId {CompanyId} differs from network companyId {network}");
            }

            OrganizationOrNetworkId = network.Id;
        }

        #endregion
    }
}
