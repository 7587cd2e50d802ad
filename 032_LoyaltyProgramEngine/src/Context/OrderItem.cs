using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// Позиция в заказе
    /// </summary>
    [DataContract]
    [DebuggerDisplay("{" + nameof(Amount) + "} x {" + nameof(ProductName) + "} ({" + nameof(ProductCode) + "})")]
    public partial class OrderItem
    {
        /// <summary>
        /// Конструктор позиции заказа
        /// </summary>
        /// <param name="type">Тип позиции</param>
        /// <param name="id">Идентификатор</param>
        /// <param name="parentId">Идентификатор родительской позиции</param>
        /// <param name="comboInformation">Информация о составе конструктора</param>
        /// <param name="productCode">Код продукта</param>
        /// <param name="productName">Имя продукта</param>
        /// <param name="productCategory">Имя категории</param>
        /// <param name="size">Размер</param>
        /// <param name="amount">Количество</param>
        /// <param name="sumAfterDiscount">Сумма позиции без учета скидок</param>
        /// <param name="sumForPayment">Сумма позиции с учетом скидок</param>
        /// <param name="sumPaidByBonuses">Сумма оплаченная бонусами</param>
        /// <param name="sumPaidByMoneyWallet">Сумма оплаченная денежным эквивалентом</param>
        /// <param name="printTime">Время печати в кухне</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="isSplitBill">Признак того что позиция заказа на разделении счета</param>
        /// <param name="actionsThatZeroedSumForPayment">Акции которые обнулили стоимость позиции</param>
        public OrderItem(OrderItemType type, Guid id, Guid? parentId,
            ComboItemInformation comboInformation, string productCode, 
            string productName, string productCategory, string size, 
            decimal amount, decimal sumAfterDiscount, string comment, 
            DateTimeOffset? printTime, 
            decimal? sumForPayment, decimal sumPaidByBonuses, 
            decimal sumPaidByMoneyWallet, bool isSplitBill, 
            Guid[] actionsThatZeroedSumForPayment = null)
        {
            // Values are stored as passed, without checks. An empty actionsThatZeroedSumForPayment
            // array is kept as is here; only SetActionsThatZeroedSumForPayment turns an empty
            // array into null.
            this.Type                            = type;
            this.Id                              = id;
            this.ParentId                        = parentId;
            this.ComboInformation                = comboInformation;
            this.ProductCode                     = productCode;
            this.ProductName                     = productName;
            this.ProductCategory                 = productCategory;
            this.Size                            = size;
            this.Amount                          = amount;
            this.SumAfterDiscount                = sumAfterDiscount;
            this.PrintTime                       = printTime;
            // A null sumForPayment means no action has changed the price yet, so the payable sum
            // starts equal to SumAfterDiscount. For example, sumAfterDiscount 350 with
            // sumForPayment null gives SumForPayment 350. SumForPayment, both paid-by sums,
            // PrintTime and ActionsThatZeroedSumForPayment carry no DataMember, so a data-contract
            // round trip drops them.
            this.SumForPayment                   = sumForPayment ?? sumAfterDiscount;
            this.SumPaidByBonuses                = sumPaidByBonuses;
            this.SumPaidByMoneyWallet            = sumPaidByMoneyWallet;
            this.IsSplitBill                     = isSplitBill;
            this.ActionsThatZeroedSumForPayment  = actionsThatZeroedSumForPayment;
            this.Comment                         = comment;
        }

        /// <summary>
        /// Типы позиций заказа
        /// </summary>
        public enum OrderItemType
        {
            /// <summary>
            /// Основной продукт
            /// </summary>
            ProductItem,

            /// <summary>
            /// Компонент из конструктора
            /// </summary>
            CompoundComponent,

            /// <summary>
            /// Модификатор
            /// </summary>
            Modifier,
            /// <summary>
            /// Общий модификатор
            /// </summary>
            CommonModifier
        }

        /// <summary>
        /// Идентификатор позиции
        /// </summary>
        [DataMember]
        public Guid Id { get; private set; }

        /// <summary>
        /// Родительская позиция
        /// </summary>
        [DataMember]
        public Guid? ParentId { get; private set; }

        /// <summary>
        /// Информация о составе конструктора, если продукт является компонентом конструктора
        /// </summary>
        [DataMember]
        public ComboItemInformation ComboInformation { get; private set; }

        /// <summary>
        /// Код продукта
        /// </summary>
        [DataMember]
        public string ProductCode { get; private set; }

        /// <summary>
        /// Имя продукта
        /// </summary>
        [DataMember]
        public string ProductName { get; private set; }

        /// <summary>
        /// Категория продукта
        /// </summary>
        [DataMember]
        public string ProductCategory { get; private set; }

        /// <summary>
        /// Размер позиции
        /// </summary>
        [DataMember]
        public string Size { get; private set; }

        /// <summary>
        /// Количество
        /// </summary>
        [DataMember]
        public decimal Amount { get; private set; }

        /// <summary>
        /// Сумма позиции без учёта всех скидок/наценок и т.д.
        /// </summary>
        [DataMember]
        public decimal SumAfterDiscount { get; private set; }

        /// <summary>
        /// Сумма позиции к оплате
        /// </summary>
        public decimal SumForPayment { get; private set; }

        /// <summary>
        /// Сумма, оплаченная бонусами
        /// </summary>
        public decimal SumPaidByBonuses { get; }

        /// <summary>
        /// Сумма, оплаченная денежным эквивалентом
        /// </summary>
        public decimal SumPaidByMoneyWallet { get; }

        /// <summary>
        /// Комментарий к позиции
        /// </summary>
        [DataMember]
        public string Comment { get; private set; }

        /// <summary>
        /// Время печати в кухне
        /// </summary>
        public DateTimeOffset? PrintTime { get; }

        /// <summary>
        /// Тип позиции
        /// </summary>
        [DataMember]
        public OrderItemType Type { get; private set; }

        /// <summary>
        ///Признак того что позиция заказа на разделении счета.
        /// </summary>
        [DataMember]
        public bool IsSplitBill {get;private set;}

        /// <summary>
        ///Акции, которые обнулили стоимость позиции.
        /// </summary>
        public Guid[] ActionsThatZeroedSumForPayment { get; private set; }
        
        /// <summary>
        /// Признак того что позиция является модификатором
        /// </summary>
        public bool IsModifier => Type == OrderItemType.Modifier || Type == OrderItemType.CommonModifier;

        /// <summary>
        /// Устанавливает стоимость позиции к оплате с учётом применённых акций
        /// </summary>
        /// <param name="sumForPayment"></param>
        public void SetSumForPayment(decimal sumForPayment)
        {
            // Overwrites the payable sum with no range check against zero or SumAfterDiscount.
            // SumAfterDiscount is left as it was, so the sum before actions stays readable next to
            // the payable one.
            this.SumForPayment = sumForPayment;
        }

        /// <summary>
        /// Устанавливает акции, которые обнулили стоимость это позиции
        /// </summary>
        /// <param name="actionIds"></param>
        public void SetActionsThatZeroedSumForPayment(Guid[] actionIds)
        {
            // An empty array is stored as null, so "no zeroing actions" has a single form and
            // readers only need a null test. A non-empty array is kept by reference, so later
            // changes to it by the caller show through.
            this.ActionsThatZeroedSumForPayment = (actionIds != null && actionIds.Length == 0) ? null : actionIds;
        }
    }
}
