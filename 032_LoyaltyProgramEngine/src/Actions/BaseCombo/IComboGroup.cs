using System;
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Actions.BaseCombo
{
    /// <summary>
    /// Each group is checked against the order on its own. IOrderUnit.IsSatisfies takes a whole
    /// group as well as a single product.
    /// </summary>
    public interface IComboGroup
    {
        Guid Id { get; set; }
        string Name { get; set; }

        /// <summary>
        /// Основная группа комплекта будет использоваться для подбора не хватающих групп для применения комплекта
        /// В комбо только 1 группа может иметь такой признак
        /// </summary>
        bool IsMainGroup { get; set; }

        /// <summary>
        /// Each product is matched through IComboProduct.IsSatisfies, which also takes the combo
        /// size.
        /// </summary>
        IEnumerable<IComboProduct> Products { get; set; }

        /// <summary>
        /// Для размерных комбо, у каждой группы для каждого размера комбо может быть назначено количество товаров из той или иной группы,
        /// Например: для комбо Пицца может быть два размера, Маленькая и большая,
        /// для маленького комбо будет доступна 
        /// группа 'выберите пиццу' с количеством товаров 1,
        /// группа 'выберите напиток' с количеством товаров 1
        /// для комбо большого размера:
        /// группа 'выберите пиццу' с количеством товаров 2,
        /// группа 'выберите напиток' с количеством товаров 1
        /// для задания таких настроек применяется это поле
        /// </summary>
        string[] AvailableInSizes { get; set; }

        bool IsOptionalGroup { get; set; }

    }
}
