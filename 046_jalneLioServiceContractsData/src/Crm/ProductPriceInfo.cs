/*
 * Holds one CRM price list entry for a product: decimal ids, name, unit price and order count
 * bounds. It also holds the license type as a string, a deletion flag and license modules with
 * decimal amounts. All of these are set once in the constructor.
 */
using System.Collections.Generic;

namespace jalneLio.Service.Contracts.Data.Crm
{
    public class ProductPriceInfo
    {
        public ProductPriceInfo(decimal id, decimal pricebookId, string name, decimal price, decimal minOrderCount, decimal? maxOrderCount, bool isDeleted, string licenseType, IDictionary<string, decimal> licenseModules)
        {
            LicenseModules = licenseModules;
            Id = id;
            PricebookId = pricebookId;
            Name = name;
            Price = price;
            MinOrderCount = minOrderCount;
            MaxOrderCount = maxOrderCount;
            IsDeleted = isDeleted;
            LicenseType = licenseType;
        }
        public decimal Id { get; private set; }
        public decimal PricebookId { get; private set; }
        public string Name { get; private set; }
        public decimal Price { get; private set; }
        public decimal MinOrderCount { get; private set; }
        public decimal? MaxOrderCount { get; private set; }
        public string LicenseType { get; private set; }
        public bool IsDeleted { get; private set; }
        public IDictionary<string, decimal> LicenseModules { get; private set; }

        /// <summary>
        /// Prints only the identifying fields. For example, Id 5, PricebookId 2 and Name Basic give
        /// "Id = 5, PricebookId = 2, Name = Basic". nameof keeps the labels matching renamed
        /// properties.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(Id)} = {Id}, {nameof(PricebookId)} = {PricebookId}, {nameof(Name)} = {Name}";
        }
    }
}
