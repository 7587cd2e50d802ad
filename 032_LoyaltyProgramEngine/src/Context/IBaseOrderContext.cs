using System;
using System.Collections.Generic;
using jalneLio.Common.Enums;
using Iesi.Collections.Generic;

namespace LoyaltyProgramEngine.Context
{
    public interface IBaseOrderContext
    {
        /// <summary>
        /// Заказ
        /// </summary>
        Order Order { get; } // Read-only

        IReadOnlyCollection<LoyaltyOrderItem> AllOrderItems { get; }// Read-only

        IList<LoyaltyOrderItem> AvailableOrderItems { get; }// Read-only

        /// <summary>
        /// SumForPayment, SumForDiscounts and SumAfterDiscount are writable, unlike most of the
        /// context, so their values depend on what ran before.
        /// </summary>
        decimal SumForPayment { get; set; }

        decimal SumForDiscounts { get; set; }

        decimal SumAfterDiscount { get; set; }

        bool IsCurrentOrderClosed();

        Delivery Delivery { get; } // Read-only

        //Список идентификаторов заранее известных комбо 
        ISet<Guid> CombosInOrder { get; } // Read-only

        /// <summary>
        /// LinkedHashSet keeps coupons unique and in insertion order.
        /// </summary>
        LinkedHashSet<Coupon> Coupons { get; } // Read-only

        /// <summary>
        /// Динамические скидки, ключ - идентификатор скидки, значение - её сумма 
        /// </summary>
        Dictionary<Guid, decimal> DynamicDiscounts { get; set; }

        /// <summary>
        /// Если сплит-бил, то <c>true </c>, иначе - <c>false</c>.
        /// </summary>
        bool IsSplitBill { get; } // Read-only

        Guid? PriceCategoryId { get; } // Read-only
    }
}
