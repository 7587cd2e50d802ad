/*
 * Grants one API client an access right and a license allowance in one organization, and records
 * where the right came from and when the link was last updated.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Api
{
    public class ApiClientToOrganizationLink : BaseRevisionEntity, IOrganizationLinkedEntity, ICompanyExportEntity
    {
        protected ApiClientToOrganizationLink()
        {
        }

        public ApiClientToOrganizationLink(Organization organization, ApiClientLoginEntry apiClient, ApiAccessRight accessRight, int availableLicenseCount, AccessRightChangeSource? changeSource = null)
        {
            Organization = organization;
            ApiClient = apiClient;
            AccessRight = accessRight;
            AvailableLicenseCount = availableLicenseCount;

            // When no source is passed, the property keeps the enum's default value, zero.
            if (changeSource.HasValue)
            {
                AccessRightChangeSource = changeSource.Value;
            }
        }

        public virtual ApiClientLoginEntry ApiClient { get; protected set; }

        /// <summary>
        /// Reads through the navigation, so ApiClient must be set. The same holds for
        /// OrganizationId and for ToString.
        /// </summary>
        public virtual Guid ApiClientId => ApiClient.Id;

        public virtual Organization Organization { get; protected set; }

        public virtual Guid OrganizationId => Organization.Id;

        public virtual ApiAccessRight AccessRight { get; set; }

        public virtual AccessRightChangeSource AccessRightChangeSource { get; set; }

        public virtual int AvailableLicenseCount { get; set; }

        public virtual DateTime? LastUpdateDate { get; set; }

        /// <summary>
        /// Prints the ids of the client and organization, not the related objects themselves,
        /// together with the link's own values.
        /// </summary>
        public override string ToString()
        {
            return $"{base.ToString()}:Id={Id}, ApiClient.Id={ApiClient.Id}, Organization.Id={Organization.Id}, AccessRight={AccessRight}, AccessRightChangeSource={AccessRightChangeSource}, AvailableLicenseCount={AvailableLicenseCount}, LastUpdateDate={LastUpdateDate},";
        }
    }
}
