/*
 * Holds a product's code, name and category as read-only values that only the constructor sets,
 * and exposes them through IProductInfo so instances never change after creation.
 */
namespace jalneLio.Service.Contracts.Data.Nomenclature
{
    /// <summary>
    /// Инфомация о продукте из внешнего кэша продуктов 
    /// </summary>
    public class CachedProductInfo : IProductInfo
    {
        public CachedProductInfo(string code, string name, string category)
        {
            Code = code;
            Name = name;
            Category = category;
        }

        public string Code
        {
            get;
        }

        public string Name
        {
            get;
        }

        public string Category
        {
            get;
        }
    }
}
