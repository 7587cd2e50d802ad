using System.Collections.Generic;
using jalneLio.Common;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Actions.Payment;

namespace LoyaltyProgramEngine.Actions.Payment.SimplePaymentLimit
{
    /// <summary>
    /// Ограничение, установленное как условие действия. Простое ограничение не контролирует,
    /// есть ли полный отчёт (leftForPayment == 0 или null), оно всегда выставляет одно из значений,
    /// либо возвращает пустые значения, если ограничения нет 
    /// </summary>
    internal interface ISimplePaymentLimit
    {
        /// <summary>
        /// Takes only the items already allowed for payment, not the whole order.
        /// </summary>
        PaymentLimit ApplyOnItems(ICollection<LoyaltyOrderItem> allowedItems);
    }
}
