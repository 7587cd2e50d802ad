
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
        V13AddedOrderTypeId = 13,

        // Later versions, in step with the front and server contracts (ClientProtocolConverter
        // maps the three by name).
        V14AddedCouponsAndTerminalIdAndTags = 14,
        V15AddedExternalCombo = 15,
        V16AddedSavingProgramsApi = 16,
        V17AddedUseWcf = 17,
        V18ManualConditionCashierScreenApplicability = 18,
        V19UnbindAllCouponsFromOrder = 19,
        V20ComboSizeAddedToOrderItem = 20,
        V21ComboGroupAvailableInSizes = 21,
        V22OrderTypeName = 22,
        V23MultiCoupons = 23,
        V24NewPosAuthMethod = 24,
        V25SplitBillContracts = 25,
        V26RemovedUseWcf = 26,
        V27GetCombosInfo = 27,
        V28ValidateCouponsAdded = 28,
        V29CombosSorting = 29
    }
}
