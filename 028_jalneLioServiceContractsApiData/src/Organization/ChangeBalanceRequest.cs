using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    /// <summary>Запрос на изменение баланса организации</summary>
    [DataContract]
    public class ChangeBalanceRequest
    {
        /// <summary>CrmId организации</summary>
        [DataMember(Name = "crmId", IsRequired = true)]
        public string CrmId { get; set; }

        /// <summary>Сумма изменения баланса организации</summary>
        [DataMember(Name = "balanceChange", IsRequired = true)]
        public int BalanceChange { get; set; }
    }
}
