using jalneLio.Common.Enums.Attributes;
using System.Net;

namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Members have no explicit values, so codes follow declaration order; SizeIsNotFound is 7,
    /// after the members that match LoyaltyError.
    /// </summary>
    [ErrorCodesContainer("Workflow")]
    public enum WorkflowError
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

        /// <summary>
        /// Код ошибки: Размер с указанным именем не найден
        /// </summary>
        [ErrorCodeDescription("Size is not found by name")]
        SizeIsNotFound,
    }
}
