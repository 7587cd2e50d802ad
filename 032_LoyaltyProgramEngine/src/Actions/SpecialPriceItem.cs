using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Аксессор, представляющий состояние позиции SpecialPriceSettings
    /// </summary>
    public sealed class SpecialPriceItem
    {
        /// <summary>
        /// Значение маски для позиции
        /// </summary>
        public string MaskValue = string.Empty;
        /// <summary>
        /// Размер порции
        /// </summary>
        public string Size { get; set; }
        /// <summary>
        /// Количество
        /// </summary>
        public decimal Quantity;
        /// <summary>
        /// Тип маски для позиции
        /// </summary>
        public MaskType MaskType = MaskType.Article;
        /// <summary>
        /// Фильтр, применяемый для значений маски.
        /// </summary>
        public ApplyMaskFilter ApplyMaskFilter = ApplyMaskFilter.EveryProduct;
        /// <summary>
        /// Тип особого условия для позиции
        /// </summary>
        public SpecialPriceType SpecialPriceType;
    }
}
