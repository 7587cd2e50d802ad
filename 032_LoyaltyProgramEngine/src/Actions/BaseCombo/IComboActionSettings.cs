using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Actions.ExternalCombo;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.BaseCombo
{
    /// <summary>
    /// Описывает настройки комбо-комплекта
    /// </summary>
    public interface IComboActionSettings
    {
        /// <summary>
        /// Название комбо
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Id категории товаров, к которой относится комбо 
        /// </summary>
        Guid? CategoryId { get; set; }

        /// <summary>
        /// Максимальное количество не хватающих блюд, о которых сообщится во время предложения комбо,
        /// <c>null</c> означает, что будут выводиться все имеющиеся не хватающие блюда для данного комбо
        /// </summary>
        int? LackingGroupsToSuggest { get; set; }

        /// <summary>
        /// Тип скидки
        /// </summary>
        ComboPriceModificationType PriceModificationType { get; set; }

        /// <summary>
        /// Скидка в процентах/абсолютных значениях
        /// </summary>
        decimal PriceModificationQuantity { get; set; }

        /// <summary>
        /// At most one group may be marked IsMainGroup. Lacking-group suggestions start from it and
        /// are capped by LackingGroupsToSuggest, where null means no cap.
        /// </summary>
        IEnumerable<IComboGroup> Groups { get; set; }

        /// <summary>
        /// Комбо учитывает добавленные модификаторы
        /// </summary>
        bool IncludeModifiers { get; set; }

        /// <summary>
        /// Combo sizes are plain strings, as are AvailableInSizes, the product Size and the
        /// comboSize given to pricing.
        /// </summary>
        ComboSizeScale SizeScale { get; set; }

        /// <summary>
        /// Код комбо, определяется пользователем
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Если это оружение позиционное комбо, то могут быть назначены кухонные теги для принтеров кухни
        /// </summary>
        string KitchenTag { get; set; }

        bool IsDiscountsIncompatible { get; set; }

        int SortOrder { get; set; }
    }
}
