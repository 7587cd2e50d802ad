using System;

namespace LoyaltyProgramEngine.Operations
{
    /// <summary>
    /// Операция, добавляющая скидку по скидочному коду
    /// </summary>
    public sealed class DiscountByCodeOperation : BaseActionOperation, IMarketingCampaignOperation
    {
        /// <summary>
        /// Создаёт новый экземпляр <see cref="DiscountByCodeOperation"/>
        /// </summary>
        /// <param name="discountCode">Скидочный код по которому действует скидка</param>
        /// <param name="marketingCampaignId">ID акции, создавшей скидку</param>
        /// <param name="actionId">ID акции в Рантайме</param>
        /// <param name="guestId">Id гостя</param>
        /// <param name="orderId">Id заказа</param>
        public DiscountByCodeOperation(string discountCode, Guid marketingCampaignId, Guid? guestId, Guid orderId, Guid actionId)
            : base(actionId)
        {
            // The guest may be absent, while the order and campaign are always required. The code
            // string is stored as given and is not checked for null or empty. The operation
            // comment reuses the base bill comment.
            DiscountCode = discountCode;
            GuestId = guestId;
            OrderId = orderId;
            MarketingCampaignId = marketingCampaignId;
        }

        /// <summary>
        /// Скидочный код
        /// </summary>
        public string DiscountCode { get; }

        /// <summary>
        /// ID гостя
        /// </summary>
        public Guid? GuestId { get; }
        
        /// <summary>
        /// ID заказа
        /// </summary>
        public Guid OrderId { get; }

        /// <summary>
        /// Код операции
        /// </summary>
        public override string Code => "DiscountByCode";
        
        /// <summary>
        /// Комментарий
        /// </summary>
        public override string Comment => BillComment;
    }
}
