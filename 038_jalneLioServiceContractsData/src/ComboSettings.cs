/*
 * Defines a combo: its name, optional category, pricing rule with a quantity, and a list of
 * groups. Each group holds products, and each product is either included or excluded by category,
 * group or product. The full constructor derives IsShowTipDependsFromNotMainGroup from
 * LackingGroupsToSuggest. If no groups were supplied, it adds one default group holding one
 * default product. DataContractSerializer builds instances without running constructors or field
 * initializers, so after deserialization Groups and Products come only from the data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Api.Data.Nomenclature;
using jalneLio.Service.Contracts.Properties;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Brarovo.Framework.Common;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    public class ComboSettings
    {
        [DataContract]
        public enum ComboPriceModificationType
        {
            [EnumMember]
            FixedPrice = 0,

            [EnumMember]
            FixedPositionPrice = 1,

            /// <summary>
            /// Самый дешёвый товар бесплатно
            /// </summary>
            [EnumMember]
            CheapestProductDiscountPercent = 2,

            /// <summary>
            /// Самый дорогой товар со скидкой
            /// </summary>
            [EnumMember]
            MostExpensiveProductDiscountPercent = 3,

            /// <summary>
            /// Процент скидки на все товары комбо
            /// </summary>
            [EnumMember]
            DiscountPercent = 4,

            [EnumMember]
            FixedCustomPositionPrice = 5
        }

        [DataContract]
        public enum ComboProductType
        {
            /// <summary>
            /// Категория
            /// </summary>
            [EnumMember]
            Category = 0,

            /// <summary>
            /// Группа
            /// </summary>
            [EnumMember]
            Group = 1,

            /// <summary>
            /// Товар
            /// </summary>
            [EnumMember]
            Product = 2,

            /// <summary>
            /// Исключая категорию
            /// </summary>
            [EnumMember]
            ExceptCategory = 3,

            /// <summary>
            /// Исключая группу
            /// </summary>
            [EnumMember]
            ExceptGroup = 4,

            /// <summary>
            /// Исключая блюдо
            /// </summary>
            [EnumMember]
            ExceptProduct = 5,
        }
        
        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public Guid? CategoryId { get; set; }

        [DataMember(IsRequired = true)]
        public int? LackingGroupsToSuggest { get; set; }

        /// <summary>
        /// This member is optional, so when it is missing it stays at default 0, which is
        /// FixedPrice.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ComboPriceModificationType PriceModificationType { get; set; }

        [DataMember(IsRequired = true)]
        public decimal PriceModificationQuantity { get; set; }

        /// <summary>
        /// The setter is private: callers fill the existing list, and only the serializer replaces it.
        /// </summary>
        [DataMember(IsRequired = true)]
        public List<ComboGroup> Groups { get; private set; } = new List<ComboGroup>();

        /// <summary>
        /// Only the full constructor sets this, from LackingGroupsToSuggest. Anything built with
        /// the parameterless constructor or by the serializer keeps whatever was set or sent.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsShowTipDependsFromNotMainGroup { get; set; }

        [DataMember(IsRequired = true)]
        public bool IncludeModifiers { get; set; }

        [DataMember(IsRequired = false)]
        public bool IsDiscountsIncompatible { get; set; }

        [DataMember(IsRequired = false)]
        public int SortOrder { get; set; }

        /// <summary>
        /// Sets LackingGroupsToSuggest to null, its default already, so the suggestion setting
        /// starts unset.
        /// </summary>
        public ComboSettings()
        {
            LackingGroupsToSuggest = null;
        }

        public ComboSettings(string name,
            ComboPriceModificationType priceType,
            decimal price,
            IEnumerable<ComboGroup> groups,
            int? lackingGroupsToSuggest,
            Guid? categoryId,
            bool includeModifiers,
            bool isDiscountsIncompatible,
            int sortOrder)
        {
            Name = name;
            PriceModificationType = priceType;
            PriceModificationQuantity = price;
            LackingGroupsToSuggest = lackingGroupsToSuggest;
            // Any non-null value turns this flag on, including 0: 0 gives true and null gives
            // false.
            IsShowTipDependsFromNotMainGroup = LackingGroupsToSuggest != null;
            CategoryId = categoryId;
            IncludeModifiers = includeModifiers;
            IsDiscountsIncompatible = isDiscountsIncompatible;
            SortOrder = sortOrder;

            // Set comes from Brarovo.Framework.Common and fills the list that already exists
            // instead of replacing it.
            Groups.Set(groups);

            // If the groups argument leaves the list empty, a combo built this way still gets one
            // group with one product to edit.
            if (Groups.Count == 0)
            {
                // The new group gets a fresh Guid and the localized default name, and its product
                // defaults to the Product type.
                Groups.Add(new ComboGroup());
                Groups[0].Products.Add(new ComboProduct());
            }
        }

        public override string ToString()
        {
            return "Name:" + Name;
        }

        [DataContract]
        public class ComboGroup
        {
            [DataMember(IsRequired = true)]
            public Guid Id { get; set; }

            [DataMember(IsRequired = true)]
            public string Name { get; set; }

            [DataMember(IsRequired = true)]
            public bool IsMainGroup { get; set; }

            [DataMember(IsRequired = false)]
            public bool IsOptionalGroup { get; set; }

            [DataMember(IsRequired = true)]
            public List<ComboProduct> Products { get; set; } = new List<ComboProduct>();

            /// <summary>
            /// Each call makes a new Guid, so two default groups never share an Id.
            /// </summary>
            public ComboGroup()
            {
                Id = Guid.NewGuid();
                Name = Resources.ComboSettings_NewGroup;
            }

            public ComboGroup(Guid id, string name, bool isMainGroup, bool isOptionalGroup, IEnumerable<ComboProduct> products)
            {
                // Guid.Empty counts as "no id": an empty id gets a fresh Guid, and any other id is
                // kept as given.
                Id = id != Guid.Empty ? id : Guid.NewGuid();
                Name = name;
                IsMainGroup = isMainGroup;
                IsOptionalGroup = isOptionalGroup;
                Products.Set(products);
            }
        }

        [DataContract]
        public class ComboProduct
        {
            /// <summary>
            /// The constructor chooses Product explicitly because the enum's zero value is
            /// Category. Deserialization skips this constructor, but Type is required, so it always
            /// comes from the data.
            /// </summary>
            public ComboProduct()
            {
                Type = ComboProductType.Product;
            }

            [DataMember(IsRequired = true)]
            public ComboProductType Type { get; set; }

            [DataMember(IsRequired = true)]
            public string Mask { get; set; }

            [DataMember(IsRequired = true)]
            public string Size { get; set; }
            
            [DataMember(IsRequired = true)]
            public string SizeNames { get; set; }
            
            [DataMember(IsRequired = true)]
            public string ForbiddenModifiers { get; set; }

            [DataMember(IsRequired = true)]
            public decimal? PriceModificationAmount { get; set; }
            
            [DataMember(IsRequired = true)]
            public string ProductName { get; set; }
            
            [DataMember(IsRequired = true)]
            public string ForbiddenModifiersName { get; set; }

            /// <summary>
            /// Position is optional, so a missing element leaves it at 0.
            /// </summary>
            [DataMember(IsRequired = false)]
            public int Position { get; set; }
            
            /// <summary>
            /// This property has no DataMember attribute, so it is never serialized, and a
            /// deserialized product holds the enum's default value.
            /// </summary>
            public NomenclatureWarningType WarningType { get; set; }
        }
    }
}
