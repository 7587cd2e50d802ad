using System;
using System.Text;

namespace LoyaltyProgramEngine.Operations
{
    /// <summary>
    /// Операция, добавляющая выдачу бесплатного блюда
    /// </summary>
    public sealed class FreeProductOperation : AbstractProductDiscountOperation
    {
        /// <summary>
        /// Unlike FixedSumDiscountOperation, this operation accepts a null order item id. It
        /// carries no organization, so its log names the order item instead of a money amount.
        /// </summary>
        public override string Code => "FreeProduct";

        protected override StringBuilder AppendLogText(StringBuilder sb)
        {
            return sb.AppendFormat(Properties.Resources.OperationFreeProductLog, OrderItemIdString);
        }

        /// <param name="orderItemId">ID позиции заказа</param>
        /// <param name="discount">Размер скидки</param>
        /// <param name="amount">Размер всего заказа без учета скидок и с УЧЕТОМ ЭТОЙ скидки</param>
        /// <param name="comment">Комментарий операции</param>
        /// <param name="actionId">ID операции в runtime</param>
        /// <param name="orderId">Id заказа</param>
        /// <param name="guestId">ID гостя</param>
        /// <param name="marketingCampaignId">ID акции</param>
        public FreeProductOperation(
            Guid? orderItemId,
            decimal discount,
            decimal amount,
            string comment,
            Guid marketingCampaignId,
            Guid? guestId,
            Guid orderId,
            Guid actionId)
            : base(orderItemId, comment, marketingCampaignId, discount, amount, guestId, orderId, actionId)
        {
        }
    }
}
