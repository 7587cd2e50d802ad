/*
 * Bundles CRM organization, price book and product ids as decimals with a product count that
 * cannot be negative because it is a uint. The setters are private, so the values are fixed after
 * construction.
 */
namespace jalneLio.Service.Contracts.Data.Crm
{
    public class ServiceContactCreateInfo
    {
        public ServiceContactCreateInfo(decimal organizationCrmId, decimal pricebookCrmId, decimal productCrmId, uint productCount)
        {
            ProductCount = productCount;
            ProductCrmId = productCrmId;
            PricebookCrmId = pricebookCrmId;
            OrganizationCrmId = organizationCrmId;
        }

        public decimal OrganizationCrmId { get; private set; }
        public decimal PricebookCrmId { get; private set; }
        public decimal ProductCrmId { get; private set; }
        public uint ProductCount { get; private set; }
    }
}
