using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.BaseCombo
{

    /// <summary>
    /// Модель продукта, который попал в группу комплекта.
    /// </summary>
    public interface IComboProduct
    {
        /// <summary>
        /// Nullable, so a product may carry no amount of its own.
        /// </summary>
        decimal? PriceModificationAmount { get; set; }

        /// <summary>
        /// Тип продукта: категория, блюдо и т.д.
        /// </summary>
        ComboProductType Type { get; set; }

        /// <summary>
        /// Должно содержать размер.
        /// Необходимо только для позиционных комбо.
        /// Если не задано, то берется размер всего комбо (для позиционных и непозиционных комбо).
        /// </summary>
        string Size { get; set; }

        /// <summary>
        /// Должно быть заполнено, только если комбо может учитывать модификаторы ( IncludeModifiers = True ).
        /// Модификаторы должны содержать коды , разделенные запятой.
        /// В такой модификатор моно включить multi-поля модификаторов, указав _ вместо id модификатора.
        /// Пример: 140234, 1338, 32_323, 106_897
        /// </summary>
        string ForbiddenModifiers { get; set; }
        /// <summary>
        /// Modifiers are passed apart from the item so that ForbiddenModifiers can be checked. When
        /// Size is not set, comboSize applies instead.
        /// </summary>
        bool IsSatisfies(OrderItem item, IEnumerable<OrderItem> modifiers, string comboSize = null);

        string Mask { get; set; }

        ComboSizeMapItem[] SizeMap { get; set; }

        int Position { get; set; }
    }
}
