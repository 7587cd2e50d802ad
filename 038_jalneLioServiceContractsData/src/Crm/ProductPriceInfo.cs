/*
 * Describes a priced product from a CRM price book as read-only values: ids, name, price,
 * order-count bounds, a deletion flag, a license type, and per-module license amounts keyed by
 * string.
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
            // MaxOrderCount may be null, while MinOrderCount always has a value.
            MaxOrderCount = maxOrderCount;
            IsDeleted = isDeleted;
            LicenseType = licenseType;
        }

        public decimal Id { get; }
        public decimal PricebookId { get; }
        public string Name { get; }
        public decimal Price { get; }
        public decimal MinOrderCount { get; }
        public decimal? MaxOrderCount { get; }
        public string LicenseType { get; }
        public bool IsDeleted { get; }
        public IDictionary<string,decimal> LicenseModules { get; }

        public override string ToString()
        {
            // Shows only Id, PricebookId and Name. Because the labels use nameof, they follow any
            // property rename.
            return $"{nameof(Id)} = {Id}, {nameof(PricebookId)} = {PricebookId}, {nameof(Name)} = {Name}";
        }
    }
}
