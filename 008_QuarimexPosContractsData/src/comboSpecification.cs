/*
 * Describes one combo: its sizes, price rule and groups of products. A specification holds groups,
 * each group lists products, and each product maps its own sizes to combo sizes with a price
 * through ComboSizeMapItem. The price rule is the pair PriceModificationType and
 * PriceModification. Members marked IsRequired must be present when deserialized with
 * DataContractSerializer, and optional ones keep their defaults when absent.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "comboSpecification")]
    public sealed class ComboSpecification
    {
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
            /// When absent this stays null rather than an empty array.
            /// </summary>
            [DataMember(Name = "availableInSizes", IsRequired = false)]
            public string[] AvailableInSizes { get; set; }

            /// <summary>
            /// Defaults to false when absent.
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

            /// <summary>
            /// Required on the wire even when no modifiers are forbidden.
            /// </summary>
            [DataMember(Name = "forbiddenModifiersCodes", IsRequired = true)]
            public string[] ForbiddenModifiersCodes { get; set; }

            /// <summary>
            /// Per-product amount, separate from the specification-level PriceModification.
            /// </summary>
            [DataMember(Name = "priceModificationAmount", IsRequired = true)]
            public decimal PriceModificationAmount { get; set; }

            [DataMember(Name = "sizeMap", IsRequired = true)]
            public ComboSizeMapItem[] SizeMap { get; set; }

            /// <summary>
            /// Defaults to 0 when absent, the same as an explicit 0.
            /// </summary>
            [DataMember(Name = "position", IsRequired = false)]
            public int Position { get; set; }
        }

        /// <summary>
        /// Maps one product size to one combo size, and Price belongs to that pairing.
        /// </summary>
        [DataContract(Name = "comboSizeMapItem")]
        public class ComboSizeMapItem
        {
            [DataMember(Name = "productSize", IsRequired = true)]
            public string ProductSize { get; set; }

            [DataMember(Name = "comboSize", IsRequired = true)]
            public string ComboSize { get; set; }

            [DataMember(Name = "price", IsRequired = true)]
            public decimal Price { get; set; }

            /// <summary>
            /// Optional, and null when absent.
            /// </summary>
            [DataMember(Name = "priceCategory", IsRequired = false)]
            public Guid? PriceCategory { get; set; }
        }

        [DataMember(Name = "sourceActionId", IsRequired = true)]
        public Guid SourceActionId { get; set; }

        [DataMember(Name = "comboSizes", IsRequired = true)]
        public string[] ComboSizes { get; set; }

        /// <summary>
        /// Optional, and null when absent.
        /// </summary>
        [DataMember(Name = "categoryId", IsRequired = false)]
        public Guid? CategoryId { get; set; }

        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// EnumMember without a Value serializes each member by its name, so renaming a member
        /// changes the wire format; the implicit values run 0 to 5, with FixedPrice as the default
        /// 0.
        /// </summary>
        [DataContract(Name = "comboPriceModificationType")]
        public enum ComboPriceModificationType
        {
            /// <summary>
            /// Добавляем ФИКСИРОВАННУЮ СУММУ к стоимости наиболее дорогого блюда в комбо.
            /// Суммаируем по всем комбо.
            /// </summary>
            [EnumMember] FixedPrice,

            /// <summary>
            /// Добавляем ФИКСИРОВАННУЮ СУММУ к стоимости блюда, после распределения.
            /// </summary>
            [EnumMember] FixedPositionPrice,

            /// <summary>
            /// Делаем СКИДКУ ПРОЦЕНТАХ к стоимости наиболее дешевого блюда в комбо.
            /// </summary>
            [EnumMember] CheapestProductDiscountPercent,

            /// <summary>
            /// Делаем СКИДКУ В ПРОЦЕНТАХ к стоимости наиболее дорогогого блюда в комбо.
            /// </summary>
            [EnumMember] MostExpensiveProductDiscountPercent,

            /// <summary>
            /// Делаем СКИДКУ В ПРОЦЕНТАХ ко всем блюдам.
            /// </summary>
            [EnumMember] DiscountPercent,

            /// <summary>
            /// Добавляем ФИКСИРОВАННУЮ СУММУ к стоимости блюда, после распределения. Позиция идентифицируется
            /// по коду комбо-блюда.
            /// </summary>
            [EnumMember] FixedCustomPositionPrice
        }

        [DataMember(Name = "priceModificationType", IsRequired = true)]
        public ComboPriceModificationType PriceModificationType { get; set; }

        /// <summary>
        /// Read according to PriceModificationType: an amount for the fixed kinds and a percentage
        /// for the discount kinds.
        /// </summary>
        [DataMember(Name = "priceModification", IsRequired = true)]
        public decimal PriceModification { get; set; }

        [DataMember(Name = "groups", IsRequired = true)]
        public ComboGroup[] Groups { get; set; }

        [DataMember(Name = "code", IsRequired = true)]
        public string Code { get; set; }

        [DataMember(Name = "programId", IsRequired = true)]
        public Guid ProgramId { get; set; }

        [DataMember(Name = "kitchenTag", IsRequired = true)]
        public string KitchenTag { get; set; }

        /// <summary>
        /// Defaults to 0 when absent, so combos without it tie at 0.
        /// </summary>
        [DataMember(Name = "sortOrder", IsRequired = false)]
        public int SortOrder { get; set; }
    }
}
