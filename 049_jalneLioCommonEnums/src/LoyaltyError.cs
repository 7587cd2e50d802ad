using jalneLio.Common.Enums.Attributes;
using System.Net;

namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Shares the "Workflow" group with WorkflowError, and its members have the same names,
    /// messages and implicit numbers 0 to 6, so codes from either enum coincide for those members.
    /// </summary>
    [ErrorCodesContainer("Workflow")]
    public enum LoyaltyError
    {
        /// <summary>
        /// Неизвестная ошибка
        /// </summary>
        [ErrorCodeDescription("Unknown workflow error", HttpStatusCode.InternalServerError)]
        UnknownError,

        /// <summary>
        /// Код ошибки: Один и более купонов, указано несколько купонов
        /// </summary>
        [ErrorCodeDescription("Only one coupon is supported")]
        MultipleCoupons,

        /// <summary>
        /// Код ошибки: Некорректный номер купона, указан неизвестный номер купона
        /// </summary>
        [ErrorCodeDescription("Coupon is not found by number")]
        WrongCouponNumber,

        /// <summary>
        /// Код ошибки: Купон уже активирован, нельзя активировать уже активированный купон
        /// </summary>
        [ErrorCodeDescription("Coupon is already activated")]
        CouponActivated,

        /// <summary>
        /// Код ошибки: Некорректный идентификатор маркетинговой кампании, игнорируется при активации купона
        /// </summary>
        [ErrorCodeDescription("Invalid marketing campaign action id")]
        WrongCampaignActionId,

        /// <summary>
        /// Код ошибки: Некорректный телефонный номер покупателя
        /// </summary>
        [ErrorCodeDescription("Invalid guest phone")]
        InvalidPhone,

        /// <summary>
        /// Код ошибки: Купон уже списан
        /// </summary>
        [ErrorCodeDescription("Coupon is already deleted")]
        CouponDeleted,
    }
}
