using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    /// <summary>
    /// Описывает один заказ клиента пользователем КМ
    /// </summary>
    [DataContract]
    public sealed class CorporateNutritionReportItem
    {
        /// <summary>
        /// Id гостя, совершившего заказ
        /// </summary>
        [DataMember(Name = "guestId", IsRequired = true)]
        public Guid GuestId { get; set; }

        /// <summary>
        /// Имя гостя, совершившего заказ
        /// </summary>
        [DataMember(Name = "guestName", IsRequired = false)]
        public string GuestName { get; set; }

        /// <summary>
        /// Телефон гостя, совершившего заказ
        /// </summary>
        [DataMember(Name = "guestPhone", IsRequired = false)]
        public string GuestPhone { get; set; }

        /// <summary>
        /// Номер карты гостя в магнитном формате
        /// </summary>
        [DataMember(Name = "guestCardTrack", IsRequired = false)]
        public string GuestCardTrack { get; set; }

        /// <summary>
        /// Группы (категории) гостей через запятую
        /// </summary>
        [DataMember(Name = "guestCategoryNames", IsRequired = false)]
        public string GuestCategoryNames { get; set; }

        /// <summary>
        /// Текущее постоянное состояние кошелька пользователя [1]
        /// </summary>
        [Obsolete("Unneccessary")]
        [DataMember(Name = "balanceOnPeriodStart", IsRequired = true)]
        public decimal BalanceOnPeriodStart { get; set; }

        /// <summary>
        /// Постоянное состояние кошелька пользователя на конец периода отчета [2]
        /// </summary>
        [Obsolete("Unneccessary")]
        [DataMember(Name = "balanceOnPeriodEnd", IsRequired = true)]
        public decimal BalanceOnPeriodEnd { get; set; }

        /// <summary> 
        /// Внесения средств на специальный счет сотрудника для последующей
        /// покупки продуктов питания в отчетном периоде [3]
        /// </summary>
        [DataMember(Name = "balanceRefillSum", IsRequired = true)]
        public decimal BalanceRefillSum { get; set; }

        /// <summary>
        /// Оплата с кошелька заказов клиента в отчетном периоде [4],
        ///  в том числе временное состояние кощелька [4.1]
        /// </summary>
        [DataMember(Name = "payFromWalletSum", IsRequired = true)]
        public decimal PayFromWalletSum { get; set; }

        /// <summary>
        /// Сгорание средств в отчетном периоде [5]
        /// </summary>
        [DataMember(Name = "balanceResetSum", IsRequired = true)]
        public decimal BalanceResetSum { get; set; }

        /// <summary>
        /// Количество заказов (чеков) пользователя [6] 
        /// </summary>
        [DataMember(Name = "paidOrdersCount", IsRequired = true)]
        public int PaidOrdersCount { get; set; }

        /// <summary>
        /// Идентификатор сотрудника, по которому определяется необходимость расчета по программе. 
        /// </summary>
        [DataMember(Name = "employeeNumber", IsRequired = false)]
        public string EmployeeNumber { get; set; }
    }
}
