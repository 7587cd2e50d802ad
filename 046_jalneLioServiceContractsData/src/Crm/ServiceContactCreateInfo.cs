/*
 * Carries the CRM ids of an organization, price book and product plus a product count, fixed at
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
        /// <summary>
        /// ProductCount is a uint, so a negative count cannot be passed in.
        /// </summary>
        public uint ProductCount { get; private set; }
    }
}
