using System;
using System.Globalization;
using System.Text;
using jalneLio.Common;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Actions.BaseCombo;

namespace LoyaltyProgramEngine.Operations
{
    /// <summary>
    /// Операция, добавляющая доступное клиенту комбо
    /// </summary>
    public sealed class ComboAvailableOperation : BaseActionOperation, IMarketingCampaignOperation
    {
        /// <summary>
        /// Создаёт новый экземпляр <see cref="ComboAvailableOperation"/>
        /// </summary>
        /// <param name="name"> Название добавляемого комбо</param>
        /// <param name="priceType">Изменения цены комбо</param>
        /// <param name="price">Цена для изменения</param>
        /// <param name="actionId">ID действия в Runtime</param>
        /// <param name="externalCode">Кастомный код позиции для лицензии INTERNAL</param>
        /// <param name="comboSizes">Cписок размеров</param>
        /// <param name="kitchenTag">Производственное указание (только для комбо робота)</param>
        /// <param name="sortOrder">Порядок сортировки</param>
        public ComboAvailableOperation(string name, Guid? category, IComboGroup[] groups, ComboPriceModificationType priceType, decimal price, Guid actionId, string externalCode, string[] comboSizes, string kitchenTag, int sortOrder)
            : base(actionId)
        {
            // Only the constructor arguments are set here. StartDate, ExpirationDate, IsActive and
            // LackingGroupsToSuggest stay null, and IncludeModifiers stays false, until they are
            // assigned afterwards. The groups and sizes arrays are kept by reference, not copied.
            Name = name;
            Category = category;
            PriceModificationType = priceType;
            Price = price;
            Groups = groups;
            ExternalCode = externalCode;
            KitchenTag = kitchenTag;
            ComboSizes = comboSizes;
            SortOrder = sortOrder;
        }

        /// <summary>
        /// Код операции
        /// </summary>
        public override string Code => "AssembleCombo";

        /// <summary>
        /// Комментарий операции
        /// </summary>
        public override string Comment => BillComment;

        /// <summary>
        /// Добавляет в StringBuilder представление операции
        /// </summary>
        /// <param name="sb">Тест</param>
        public override StringBuilder AppendToStringBuilder(StringBuilder sb)
        {
            // The output is "Offer combo '<name>' for <price>(<type>)". For
            // FixedCustomPositionPrice the price is omitted and the output is "Offer combo
            // '<name>' (<type>)". The price uses the current culture's number format, so 150.5
            // shows as "150,5" under a Russian culture.
            sb.Append("Offer combo '", Name);
            return PriceModificationType == ComboPriceModificationType.FixedCustomPositionPrice
                ? sb.Append("' (", PriceModificationType.ToName(), ")")
                : sb.Append("' for ", Price.ToString(NumberFormatInfo.CurrentInfo), "(", PriceModificationType.ToName(), ")");
        }

        /// <summary>
        /// Название добавляемого комбо.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// ID категории, в которую следует добавить блюда
        /// </summary>
        public Guid? Category { get; set; }

        /// <summary>
        /// Изменения цены комбо
        /// </summary>
        public ComboPriceModificationType PriceModificationType { get; }

        /// <summary>
        /// Цена для изменения.
        /// </summary>
        public decimal Price { get; }

        /// <summary>
        /// Группы комбо, из которых гость может выбирать блюда
        /// </summary>
        public IComboGroup[] Groups { get; private set; }

        /// <summary>
        /// Дата, начиная с которой комбо применяется в заказе
        /// </summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Дата, до которой комбо применяется в заказе
        /// </summary>
        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Активно ли комбо
        /// </summary>
        public bool? IsActive { get; set; }

        /// <summary>
        /// Сколько несобранных групп будем предлагать в комбо. Если оба свойства (<see cref="LackingGroupsToSuggest"/> #)
        /// и (<see cref="IncludeModifiers"/> #) отсутствуют то будут предложены все группы.
        /// </summary>
        public int? LackingGroupsToSuggest { get; set; }

        /// <summary>
        /// Предлагать ли модификаторы комбо в чеке. Если оба свойства (<see cref="LackingGroupsToSuggest"/> #)
        /// и (<see cref="IncludeModifiers"/> #) отсутствуют то будут предложены все группы.
        /// Сделано так, чтобы не возникало NPE на старых окружениях РМС где не было этих настроек.
        /// </summary>
        public bool IncludeModifiers { get; set; }

        /// <summary>
        /// Код комбо, который необходимо вывести вместо основного комбо (для лицензии INTERNAL)
        /// </summary>
        public string ExternalCode { get; set; }

        /// <summary>
        /// Производственное указание (только для комбо робота)
        /// </summary>
        public string KitchenTag { get; }

        /// <summary>
        /// Список размеров блюда
        /// </summary>
        public string[] ComboSizes { get; set; }

        /// <summary>
        /// Порядок сортировки
        /// </summary>
        public int SortOrder { get; set; }
    }
}
