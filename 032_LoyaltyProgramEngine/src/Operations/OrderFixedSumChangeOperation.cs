using System;
using System.Text;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Properties;
using Brarovo.Framework.Common.Currency;

namespace LoyaltyProgramEngine.Operations
{
    /// <summary>
    /// Операция, добавляющая скидку/увеличение фиксированной суммы на заказ
    /// </summary>
    public sealed class OrderFixedSumChangeOperation : AbstractBaseDiscountOperation
    {
        private readonly ICurrency currency;

        private readonly Organization organization;

        public override string Code => "OrderFixedSumDiscount";

        public override string Comment => BillComment;
        
        protected override StringBuilder AppendLogText(StringBuilder sb)
        {
            // DiscountSum is the negated changeSum. A positive DiscountSum is logged as a
            // discount. Zero or a negative value is logged as an increase of its absolute value.
            // For example, changeSum -100 gives DiscountSum 100 and a discount of 100, while
            // changeSum 40 gives an increase of 40.
            if (DiscountSum > 0)
            {
                return sb.AppendFormat(Resources.FixedSumDiscountOperationLog, CurrencyHelper.MoneyToString(DiscountSum, currency, organization.DecimalPartLength, organization.MinimumDenomination));
            }
            return sb.AppendFormat(Resources.FixedSumIncreaseOperationLog, CurrencyHelper.MoneyToString(-DiscountSum, currency, organization.DecimalPartLength, organization.MinimumDenomination));
        }

        /// <param name="changeSum">Сумма скидки (положительная) или увеличения (отрицательная) на заказ</param>
        /// <param name="actionId">ID операции в runtime</param>
        /// <param name="orderId">ID заказа</param>
        /// <param name="marketingCampaignId">ID акции</param>
        /// <param name="organization">Список валют и настроек округления в организации</param>
        /// <param name="guestId">ID гостя</param>
        public OrderFixedSumChangeOperation (
            decimal changeSum, 
            Guid marketingCampaignId,
            Organization organization,
            Guid? guestId, 
            Guid orderId, 
            Guid actionId)
            : base(-changeSum, guestId, orderId, actionId)
        {
            // organization must not be null, because its currency is read here and its rounding
            // settings are used for the log.
            currency = organization.Currency;
            DiscountSum = -changeSum;
            MarketingCampaignId = marketingCampaignId;
            this.organization = organization;
        }
    }
}
