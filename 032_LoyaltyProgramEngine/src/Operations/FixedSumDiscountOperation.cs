using System;
using System.Linq;
using System.Text;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Properties;
using Brarovo.Framework.Common.Currency;

namespace LoyaltyProgramEngine.Operations
{
    /// <summary>
    /// Операция, добавляющая скидку произвольной суммы на позицию
    /// </summary>
    public sealed class FixedSumDiscountOperation : AbstractProductDiscountOperation
    {
        private readonly ICurrency currency;
        private readonly Organization organization;

        public override string Code => "FixedSumDiscount";

        protected override StringBuilder AppendLogText(StringBuilder sb)
        {
            // The amount is rendered with the organization's currency, decimal part length and
            // minimum denomination, so the log follows its rounding settings.
            return sb.AppendFormat(Resources.FixedSumDiscountOperationLog, CurrencyHelper.MoneyToString(DiscountSum, currency, organization.DecimalPartLength, organization.MinimumDenomination));
        }

        /// <summary>
        /// Only the passed operations are summed. This instance supplies the item, comment,
        /// campaign, organization, guest, action and order. Its own sums are added only if it is
        /// one of the arguments. For example, merging discounts of 50 and 30 gives 80. With no
        /// arguments, both sums are 0.
        /// </summary>
        public FixedSumDiscountOperation Merge(params FixedSumDiscountOperation[] operations)
        {
            // A merged discount needs a concrete order item.
            if (!OrderItemId.HasValue)
            {
                throw new InvalidOperationException("OrderItemId cannot be null for FixedSumDiscountOperation");
            }
            return new FixedSumDiscountOperation(
                OrderItemId.Value,
                operations.Sum(o => o.DiscountSum),
                operations.Sum(o => o.Amount),
                Comment,
                MarketingCampaignId,
                organization,
                GuestId,
                ActionId,
                OrderId);
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="orderItemId">ID позиции заказа</param>
        /// <param name="discount">Размер скидки</param>
        /// <param name="amount">Размер всего заказа без учета скидок и с УЧЕТОМ ЭТОЙ скидки</param>
        /// <param name="comment">Комментарий операции</param>
        /// <param name="actionId">ID операции в runtime</param>
        /// <param name="orderId">Id заказа</param>
        /// <param name="guestId">ID гостя</param>
        /// <param name="marketingCampaignId">ID акции</param>
        /// <param name="organization">Список валют и настроек округления в организации</param>
        public FixedSumDiscountOperation(
            Guid orderItemId,
            decimal discount,
            decimal amount,
            string comment,
            Guid marketingCampaignId,
            Organization organization,
            Guid? guestId,
            Guid actionId,
            Guid orderId)
            : base(orderItemId, comment, marketingCampaignId, discount, amount, guestId, orderId, actionId)
        {
            // organization must not be null, because its currency is read immediately.
            currency = organization.Currency;
            this.organization = organization;
        }
    }
}
