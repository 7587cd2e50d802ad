/*
 * Pairs a CRM id with its organization-to-application links. Both are fixed at construction, and
 * the list is kept as the reference passed in.
 */
using System.Collections.Generic;

namespace jalneLio.Service.Contracts.Data.Crm
{
    public class CrmOrganizationToApplicationLinksList
    {
        public CrmOrganizationToApplicationLinksList(string crmId, IList<CrmOrganizationToApplicationLink> links)
        {
            CrmId = crmId;
            Links = links;
        }

        public string CrmId { get; }
        public IList<CrmOrganizationToApplicationLink> Links { get; }
    }
}
