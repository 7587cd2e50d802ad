using System.Runtime.Serialization;
using Quarimex.Server.Contracts.V7.Data;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Описывает результат работы акции с одним гостём:
    /// указание, применена ли акция, набор скидок, набор бесплатных товаров и т.д.
    /// </summary>
    [DataContract( Name = "loyaltyResult" )]
    public sealed class LoyaltyResult
    {
        /// <summary>
        /// Результаты программ по отдельным акциям.
        /// </summary>
        [DataMember( Name = "programResults", IsRequired = true )]
        public LoyaltyProgramResult[] ProgramResults { get; set; }

        /// <summary>
        /// Коды бесплатных товаров, присутствующих в базе.
        /// </summary>
        [DataMember( Name = "availableFreeProductCodes" )]
        [System.Obsolete( "Совместимость с RMS с версией < 5.0" )]
        public string[] AvailableFreeProductCodes { get; set; }

        /// <summary>
        /// Категории комбо-блюд, которые следует показать гостю
        /// </summary>
        [DataMember( Name = "comboCategories", IsRequired = true )]
        public ComboCategory[] ComboCategories { get; set; }

        /// <summary>
        /// Данные для отладки
        /// </summary>
        [DataMember( Name = "loyaltyTrace", IsRequired = false )]
        public string LoyaltyTrace { get; set; }
    }
}
