using System.Collections.Generic;

namespace jalneLio.Service.Contracts.Data.Nomenclature
{
    /// <summary>
    /// Полный набор данных номенклатуры для мерчанта
    /// </summary>
    public class NomenclatureInfoData
    {
        /// <summary>
        /// Все товары и категории и размеры
        /// </summary>
        public IList<NomenclatureInfo> All { get; }

        /// <summary>
        /// Все товары
        /// </summary>
        public ISet<NomenclatureInfo> UniqueProducts { get; }

        /// <summary>
        /// Все основные категории товаров
        /// </summary>
        public ISet<NomenclatureInfo> UniqueCategories { get; }

        /// <summary>
        /// Все размеры товаров
        /// </summary>
        public ISet<NomenclatureInfo> UniqueSizes { get; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public NomenclatureInfoData()
        {
            // Start empty so consumers can enumerate and add without null checks.
            All = new List<NomenclatureInfo>();
            UniqueProducts = new HashSet<NomenclatureInfo>();
            UniqueCategories = new HashSet<NomenclatureInfo>();
            UniqueSizes = new HashSet<NomenclatureInfo>();
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public NomenclatureInfoData(IList<NomenclatureInfo> all, ISet<NomenclatureInfo> uniqueProducts, ISet<NomenclatureInfo> uniqueCategories, ISet<NomenclatureInfo> uniqueSizes)
        {
            // References are stored as given, not copied, and nulls are not rejected.
            All = all;
            UniqueProducts = uniqueProducts;
            UniqueCategories = uniqueCategories;
            UniqueSizes = uniqueSizes;
        }

        /// <summary>
        /// Возвращает новый NomenclatureInfoData с указанным набором продуктов 
        /// <see cref="UniqueProducts"/>, сохраняя прежние списки других категорий
        /// </summary>
        public NomenclatureInfoData WithProducts(ISet<NomenclatureInfo> products)
            => new NomenclatureInfoData(BuildAll(UniqueCategories, products, UniqueSizes), products, UniqueCategories, UniqueSizes);
        
        /// <summary>
        /// Возвращает новый NomenclatureInfoData с указанным набором основных категорий 
        /// <see cref="UniqueCategories"/>, сохраняя прежние списки других категорий
        /// </summary>
        public NomenclatureInfoData WithCategories(ISet<NomenclatureInfo> categories)
            => new NomenclatureInfoData(BuildAll(categories, UniqueProducts, UniqueSizes), UniqueProducts, categories, UniqueSizes);

        /// <summary>
        /// Возвращает новый NomenclatureInfoData с указанным набором размеров продуктов
        /// <see cref="UniqueSizes"/>, сохраняя прежние списки других категорий
        /// </summary>
        public NomenclatureInfoData WithSizes(ISet<NomenclatureInfo> sizes)
            => new NomenclatureInfoData(BuildAll(UniqueCategories, UniqueProducts, sizes), UniqueProducts, UniqueCategories, sizes);

        /// <summary>
        /// Order is categories, then products, then sizes, so All lists them in that order. For
        /// example, 2 categories, 3 products and 1 size give products at indices 2 to 4.
        /// </summary>
        private static IList<NomenclatureInfo> BuildAll(IEnumerable<NomenclatureInfo> categories, IEnumerable<NomenclatureInfo> products, IEnumerable<NomenclatureInfo> sizes)
        {
            var all = new List<NomenclatureInfo>();
            all.AddRange(categories);
            all.AddRange(products);
            all.AddRange(sizes);
            return all;
        }
    }
}
