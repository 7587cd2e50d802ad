using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// A single discount or wallet operation in a loyalty result.
    /// </summary>
    [DataContract(Name = "loyaltyOperation")]
    public sealed class LoyaltyOperation
    {
        /// <summary>
        /// Тип операции (ResultSum, ResultPercentOffset, TransferFromWallet, ManualWalletCharge, ManualCondition, ManualPositionDiscount, ManualOrderDiscount)
        /// </summary>
        [DataMember(Name = "code")]
        public string Code { get; set; }
        /// <summary>
        /// ClientID элемента заказа (товара/комбо/модификатора), совершенно не обязательно, будет равен Null, если операция не по товару.
        /// </summary>
        [DataMember(Name = "orderItemId")]
        public Guid? OrderItemId { get; set; }

        /// <summary>
        /// Obsolete but still serialized for older readers.
        /// </summary>
        [Obsolete("Теперь скидка выдается по OrderItemId")]
        [DataMember(Name = "productCode")]
        public string ProductCode { get; set; }

        [Obsolete("Теперь скидка выдается по OrderItemId")]
        [DataMember(Name = "productName")]
        public string ProductName { get; set; }

        /// <summary>
        /// Индивидуальный размер скидки
        /// </summary>
        [DataMember(Name = "discountSum")]
        public decimal DiscountSum { get; set; }

        /// <summary>
        /// Индивидуальное количество монет, совершенно не обязательно, будет равно Null, если в системе настроен курс монет в рублях, и это высчитывается так: AppliedCoinsAmount * CoinsToMoneyConversionRate = CoinsAmountInCheque * CurrencyRate
        /// </summary>
        [DataMember(Name = "amount")]
        public decimal? Amount { get; set; }

        /// <summary>
        /// Комментарий
        /// </summary>
        [DataMember(Name = "comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Amount and OrderItemId are left out of this text.
        /// </summary>
        public override string ToString()
        {
            // Obsolete fields print as empty when unset.
            return string.Format(
                "OperationCode:{0} ProductCode:{1} ProductName:{2} DiscountSum:{3} Comment:{4}",
                Code, ProductCode, ProductName, DiscountSum, Comment
            );
        }
    }
}
