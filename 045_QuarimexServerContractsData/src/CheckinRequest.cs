using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Deliveries;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Check-in of a guest against an order. Delivery is marked required even though it may carry a
    /// null value.
    /// </summary>
    [DataContract(Name = "checkinRequest")]
    public sealed class CheckinRequest
    {
        /// <summary>
        /// authData - информация для аутентификации гостя
        /// </summary>
        [DataMember(Name = "authData")]
        public AuthData AuthData { get; set; }
        /// <summary>
        /// Заказ, расчитанный в rms
        /// </summary>
        [DataMember(Name = "order")]
        public Order Order { get; set; }

        /// <summary>
        /// Данные о доставке
        /// </summary>
        [DataMember(Name = "delivery", IsRequired = true)]
        public Delivery Delivery { get; set; }

        /// <summary>
        /// Campaigns that the terminal reports as applicable.
        /// </summary>
        [DataMember(Name = "applicableMarketingCampaignIds")]
        public Guid[] ApplicableMarketingCampaignIds { get; set; }

        /// <summary>
        /// Optional coupon numbers entered for the check.
        /// </summary>
        [DataMember(Name = "coupons", IsRequired = false)]
        public string[] Coupons { get; set; }

        /// <summary>
        /// Активация ручных условий акций в чеке.
        /// 
        /// В результате операции чекина активируются только перечисленные акции, а для остальних акций ручные условия деактивируются.
        /// 
        /// Если параметр не задается, то активируются стандартные ручные акции, желательно не полагаться на это поведение.
        /// 
        /// Имеет смысл только для новой версии протокола apiv6. Значение в старой версии игнорируется.
        /// </summary>
        [DataMember(Name = "manualConditionsActivationInfo", IsRequired = false)]
        public Dictionary<Guid, bool> ManualConditionsActivationInfo { get; set; }

        /// <summary>
        /// Подробное сообщение про выполнение чекина с подсчетом каждой операции, которая влияла на сумму скидки.
        /// Подробное сообщение можно просмотреть в выводе rphost
        /// </summary>
        [DataMember(Name = "isLoyaltyTraceEnabled", IsRequired = false)]
        public bool IsLoyaltyTraceEnabled { get; set; }

        /// <summary>
        /// Данные для динамических скидок
        /// </summary>
        [DataMember(Name = "dynamicDiscounts", IsRequired = false)]
        public Dictionary<Guid, decimal> DynamicDiscounts { get; set; }
    }
}
