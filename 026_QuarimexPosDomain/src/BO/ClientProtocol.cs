
namespace Quarimex.Pos.Domain.BO
{
    /// <summary>
    /// Protocol versions are ordered numbers, so a higher value includes the features of the lower
    /// ones.
    /// </summary>
    public enum ClientProtocol
    {
        Basic = 1,
        BasicV2 = 2,
        /// <summary>
        /// Расчет списаний в счет заказа на стороне сервера.
        /// </summary>
        V3LoyaltyOperationAmount = 3,
        V4FreeProductSize = 4,
        V5InternalDatabaseChanges = 5,
        V6DeliveryReferrer = 6,
        /// <summary>
        /// Функция расчета комбинации активированных купонов,
        /// обеспечивающей оптимальную скидку на заказ.
        /// </summary>
        V7OptimalComboFunction = 7,
        V8UpdateRequestHasEvreRiaDiscounts = 8,
        V9UpdateRequestDynamicDiscounts = 9,
        V10AddedWelcomeBonus = 10,
        V11AddedWithdrawExchangeRate = 11,
        // Добавлены передача штатных событий на мастер-сервер и алгоритмы получения/переключения состояния кухни (флаги isOpen и isBusy).
        V12AddedFrontMonitoring = 12,
        V13AddedOrderTypeId = 13
    }
}
