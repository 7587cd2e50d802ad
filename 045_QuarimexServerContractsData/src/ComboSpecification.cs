using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// A combo offer with its groups of products and its pricing rule.
    /// </summary>
    [DataContract(Name = "comboSpecification")]
    public sealed class ComboSpecification
    {
        /// <summary>
        /// Identifier of action
        /// </summary>
        [DataMember(Name = "sourceActionId", IsRequired = true)]
        public Guid SourceActionId { get; set; }
        [DataMember(Name = "categoryId", IsRequired = false)]
        public Guid? CategoryId { get; set; }
        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }
        /// <summary>
        /// A field rather than a property, yet still a data member. Its meaning is set by the enum
        /// below.
        /// </summary>
        [DataMember(Name = "priceModificationType", IsRequired = true)]
        public ComboPriceModificationType PriceModificationType;
        [DataMember(Name = "priceModification", IsRequired = true)]
        public decimal PriceModification { get; set; }
        [DataMember(Name = "startDate", IsRequired = false)]
        public DateTime? StartDate { get; set; }
        [DataMember(Name = "expirationDate", IsRequired = false)]
        public DateTime? ExpirationDate { get; set; }
        [DataMember(Name = "isActive", IsRequired = false)]
        public bool? IsActive { get; set; }
        [DataMember(Name = "lackingGroupsToSuggest", IsRequired = false)]
        public int? LackingGroupsToSuggest { get; set; }
        [DataMember(Name = "includeModifiers", IsRequired = false)]
        public bool? IncludeModifiers { get; set; }
        [DataMember(Name = "groups", IsRequired = true)]
        public ComboGroup[] Groups { get; set; }
        /// <summary>
        /// A missing value reads as 0.
        /// </summary>
        [DataMember(Name = "sortOrder", IsRequired = false)]
        public int SortOrder { get; set; }

        [DataContract(Name = "comboGroup")]
        public class ComboGroup
        {
            [DataMember(Name = "id", IsRequired = true)]
            public Guid Id { get; set; }
            [DataMember(Name = "name", IsRequired = true)]
            public string Name { get; set; }

            [DataMember(Name = "products", IsRequired = true)]
            public ComboProduct[] Products { get; set; }

            /// <summary>
            /// True - Main groups must always exist.
            /// False - Not main groups could be empty.
            /// </summary>
            [DataMember(Name = "isMainGroup", IsRequired = true)]
            public bool IsMainGroup { get; set; }

            /// <summary>
            /// Skip this step if no products are available.
            /// </summary>
            [DataMember(Name = "skipStep", IsRequired = false)]
            public bool SkipStep { get; set; }
        }

        [DataContract(Name = "comboProduct")]
        public class ComboProduct
        {
            [DataMember(Name = "code", IsRequired = true)]
            public string Code { get; set; }

            [DataMember(Name = "size", IsRequired = true)]
            public string Size { get; set; }

            [DataMember(Name = "forbiddenModifiersCodes", IsRequired = true)]
            public string[] ForbiddenModifiersCodes { get; set; }

            [DataMember(Name = "priceModificationAmount", IsRequired = true)]
            public decimal PriceModificationAmount { get; set; }
            /// <summary>
            /// A missing value reads as 0.
            /// </summary>
            [DataMember(Name = "position", IsRequired = false)]
            public int Position { get; set; }
        }

        /// <summary>
        /// The underlying integer values depend on declaration order, so new members go at the end.
        /// </summary>
        [DataContract]
        public enum ComboPriceModificationType
        {
            /// <summary>
            /// Задается точная цена комбо.
            /// </summary>
            FixedPrice,
            /// <summary>
            /// Модификация цены фиксирована и определена именем переменной.
            /// </summary>
            FixedPositionPrice,
            /// <summary>
            /// Скидка в процентах от самой дешевой позиции выбранных в комбо.
            /// </summary>
            CheapestProductDiscountPercent,
            /// <summary>
            /// Скидка в процентах от самой дорогой позиции из выбранных в комбо.
            /// </summary>
            MostExpensiveProductDiscountPercent,
            /// <summary>
            /// Скидка в процентах от полной стоимости товаров, как если бы комбо не существовало
            /// </summary>
            DiscountPercent,
            /// <summary>
            /// Модификация цены фиксирована, определена именем переменной и позиция не учитывается.
            /// </summary>
            FixedCustomPositionPrice,
        }
    }
}
