/*
 * Plain mutable record linking a module id to an organization id with a decimal quantity; the
 * constructor only copies the three values.
 */
namespace jalneLio.Service.Contracts.Data.Crm
{
	public class CrmOrganizationToApplicationLink
	{
		public string ModuleId { get; set; }
		public decimal Quantity { get; set; }
		public decimal OrganizationId { get; set; }
		public CrmOrganizationToApplicationLink(string moduleId, decimal quantity, decimal organizationId)
		{
			ModuleId = moduleId;
			Quantity = quantity;
			OrganizationId = organizationId;
		}
    }
}
