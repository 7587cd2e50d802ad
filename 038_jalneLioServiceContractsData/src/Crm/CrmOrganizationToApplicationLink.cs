/*
 * Links a module id to a quantity and an organization id, all settable after construction. The
 * organization id is a decimal, not an integer.
 */
namespace jalneLio.Service.Contracts.Data.Crm
{
    public class CrmOrganizationToApplicationLink
    {
        public string ModuleId { get;  set; }
        public decimal Quantity { get;  set; }
        public decimal OrganizationId { get; set; }

        public CrmOrganizationToApplicationLink(string moduleId, decimal quantity, decimal organizationId)
        {
            ModuleId = moduleId;
            Quantity = quantity;
            OrganizationId = organizationId;
        }
    }
}
