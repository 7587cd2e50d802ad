/*
 * Groups application links under one CRM id. The list passed in is stored by reference, so later
 * changes to it show through Links.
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
