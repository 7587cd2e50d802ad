using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Описание ручного условия для отображения в терминале
    /// </summary>
    [DataContract( Name = "manualCondition" )]
    public class ManualConditionInfo
    {
        /// <summary>
        /// ID ручного условия
        /// </summary>
        [DataMember( Name = "id", IsRequired = true )]
        public Guid Id { get; set; }

        /// <summary>
        /// Описание ручного условия
        /// </summary>
        [DataMember( Name = "caption", IsRequired = true )]
        public string Caption { get; set; }

        /// <summary>
        /// Определяет, формирует ли акция, выбранная по ручному условию, динамическую скидку.
        /// </summary>
        [DataMember( Name = "isDynamicDiscount" )]
        public bool IsDynamicDiscount { get; set; }

        /// <summary>
        /// Определяет, должно ли ручное условие быть доступно на кассе
        /// </summary>
        [DataMember( Name = "isApplicableOnCashierScreen" )]
        public bool IsApplicableOnCashierScreen { get; set; }
    }
}
